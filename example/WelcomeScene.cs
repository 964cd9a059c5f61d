/*
 * Builds the story scene in code: managers and music, an AR root holding the device camera and
 * colliders, the main object's game structure, the markers, one UI layer per device, and a cursor.
 * The static fields carry objects made by BuildMainObject into BuildUI, so BuildMainObject must
 * run first. Every root is made by Obj, starts inactive, and is listed in roots; Build switches
 * the listed roots on only at its end. BuildUI takes the iPad and iPhone layers off that list, so
 * of the three UI layers only the iPhoneX one becomes active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using CALLAVEL;
using Greyman;
using SWS;
using UnityARInterface;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the story scene "Welcome" in code, wired as the inspector would. Clips and art are blank
/// placeholders. The AR root starts at scale 100, so the model is about 100 units wide.
/// Markers stand at x = -44 + 8 * i (MarkerId order), y = 15, z = 10; the eight items at
/// x = -42 + 12 * i (CollectionStep order), y = 5, z = 10, so "camera X 15 -20 0 0" looks at a
/// marker and "camera X 5 -20 0 0" focuses an item.
/// </summary>
public static class WelcomeScene
{
    /// <summary>
    /// The position in this array sets each item's collection step (i + 1) and its x (-42 + 12 *
    /// i). Dam, at 7, is step 8 at x = 42. BuildUI names collection entries by the same index, so
    /// the order must stay aligned with items.
    /// </summary>
    static readonly string[] Items = { "Fish", "Farmer", "Bird", "Lioness", "Tiger", "Jeep", "Windmill", "Dam" };
    /// <summary>
    /// Shared by Obj and Build, and cleared at each Build so that a rebuild only activates its own
    /// roots.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// References set while building the main object and read while building each UI layer. They
    /// keep pointing at the last build's objects.
    /// </summary>
    static MainObjectScript main;
    static MusicManagerScript music;
    static ARController ar;
    static CustomARPlaneVisualizer planes;
    static WaterScript water;
    static MolinosScript molinos;
    static RiverGameScript river;
    static Dictionary<string, OverlayScript> overlays;
    static InteractiveElementScript[] items;

    public static void Build()
    {
        // Roots are built inactive and activated at the end, so Awake finds the scene wired.
        roots.Clear();
        var launch = Add<LaunchManagerScript>("LaunchManager", null);
        Add<LocalizationManager>("LocalizationManager", null);
        Add<ShareManagerScript>("ShareManager", null);
        Add<OffScreenIndicator>("OffscreenManager", null);
        var voice = Add<VoiceOverManagerScript>("VoiceOverManager", null, typeof(AudioSource));
        // One clip per VoiceOverType name, in enum order: 26 s for Intro and 8 s for each of the
        // others.
        voice.voiceOvers = Enum.GetNames(typeof(VoiceOverType)).Select(n => new AudioClip("VoiceOver" + n, n == "Intro" ? 26f : 8f)).ToArray();
        music = Add<MusicManagerScript>("MusicManager", null, typeof(AudioSource));
        music.greatPlainsPart1 = new AudioClip("GreatPlainsPart1", 120f);
        music.greatPlainsPart2 = new AudioClip("GreatPlainsPart2", 120f);
        music.edmundHillary = new AudioClip("EdmundHillary", 120f);
        music.wagonTrain = new AudioClip("WagonTrain", 120f);

        // AR: the root scales the session; the camera is the device.
        ar = Add<ARController>("AR Root", null, typeof(ARPointCloudVisualizer));
        // Everything under the AR root is scaled by 100: the device camera's local (0, 0.4, -0.7)
        // lands at world (0, 40, -70), the pose given to EditorCamera.
        ar.transform.localScale = Vector3.one * 100f;
        planes = ar.gameObject.AddComponent<CustomARPlaneVisualizer>();
        // Plane layer 10 differs from the collider layers 8 and 9.
        planes.planeLayer = 10;
        Add<Camera>("Main Camera", ar.transform).gameObject.At(0, 0.4f, -0.7f, 30).tag = "MainCamera";
        Add<Camera>("EditorCamera", null).gameObject.At(0, 40, -70, 30).tag = "MainCamera";
        // Flat boxes (height 0) that hold only mesh bounds, placed on the layers named in
        // Program.RegisterScenes. The plane collider covers 200 by 200 and the main object
        // collider 100 by 100.
        MeshBox("PlaneCollider", 8, new Vector3(0, 0, 0), new Vector3(200, 0, 200));
        MeshBox("MainObjectCollider", 9, new Vector3(0, 0, 0), new Vector3(100, 0, 100));

        // Must run before BuildUI, which reads main, water, molinos, river, overlays and items.
        BuildMainObject(launch);
        var markers = Obj("Markers", null);
        var ids = (MarkerId[])Enum.GetValues(typeof(MarkerId));
        for (int i = 0; i < ids.Length; i++)
        {
            // Each MarkerId name splits at '_': the first part names a group under Markers and the
            // second names the marker, so every value needs an underscore. A group is made once
            // and later values with the same prefix find it.
            var part = ids[i].ToString().Split('_');
            var step = markers.transform.Find(part[0]) ?? Obj(part[0], markers.transform).transform;
            var marker = Add<MarkerScript>(part[1], step, typeof(SpriteRenderer), typeof(SphereCollider));
            // Markers step 8 apart in enum order: i = 0 at x = -44, i = 3 at x = -20, all at y =
            // 15.
            marker.gameObject.At(-44 + 8 * i, 15, 10).tag = "Marker";
            marker.markerId = ids[i];
            marker.GetComponent<SphereCollider>().radius = 3f;
            marker.unfocusSprite = new Sprite { name = "MarkerUnfocused" };
            marker.focusSprite = new Sprite { name = "MarkerFocused" };
            Obj("Arrow", marker.transform);
        }
        launch.Markers = markers;

        launch.UIGlobalLayer_iPad = BuildUI("UIGlobalLayer_iPad", false).gameObject;
        launch.UIGlobalLayer_iPhone = BuildUI("UIGlobalLayer_iPhone", false).gameObject;
        // The iPhoneX layer is the only one built active, and its script is the one LaunchManager
        // and the cursor use.
        launch.GlobalLayerScript = BuildUI("UIGlobalLayer_iPhoneX", true);
        launch.UIGlobalLayer_iPhoneX = launch.GlobalLayerScript.gameObject;
        launch.HAS_ANIMATIONS = true;

        var cursor = Add<CursorScript>("Cursor", null, typeof(RectTransform));
        cursor.inGameLayerScript = launch.GlobalLayerScript.inGameLayerScript;
        cursor.cursorCanvas = cursor.GetComponent<RectTransform>();
        cursor.titleText = Label("Title", cursor.transform, null).GetComponent<Text>();

        foreach (var root in roots)
        {
            root.SetActive(true);
        }
    }

    static void BuildMainObject(LaunchManagerScript launch)
    {
        main = Add<MainObjectScript>("MainObject", null);
        var s = (main.gameStructure = Obj("GameStructure", main.transform)).transform;
        // The terrain starts with the high material. The swapper holds both materials.
        var terrain = launch.Terreno_Final = Obj("Terreno_Final", s, typeof(MeshRenderer), typeof(RemoveShadowScript));
        var swapper = terrain.AddComponent<MaterialSwapperScript>();
        swapper.materialHigh = new Material { name = "TerrainHigh" };
        swapper.materialLow = new Material { name = "TerrainLow" };
        terrain.GetComponent<MeshRenderer>().materials = new[] { swapper.materialHigh };

        water = Add<WaterScript>("Water", s, typeof(Animator));
        water.rain = Obj("Rain", water.transform);
        water.clouds = Obj("Clouds", water.transform);
        // Rain and clouds start off, under water.
        water.rain.SetActive(false);
        water.clouds.SetActive(false);
        // Each spec reads "Name seconds Function@second". "Rain 6 ShowButtonToProceed@4
        // RainCompleted@6" gives a 6 s clip with events at 4 s and 6 s.
        Clips(water.gameObject, "WaterReset 1", "Rain 6 ShowButtonToProceed@4 RainCompleted@6", "Flood 5 FloodCompleted@5",
            "Explosion 4 ExplosionCompleted@4", "RightDam 5 RightDamAnimationCompleted@5", "RiverGameStart 2", "RiverGameFinish 2");
        launch.Water = water.gameObject;
        molinos = Add<MolinosScript>("Molinos", s, typeof(Animator));
        Clips(molinos.gameObject, "Molinos 5 MolinoAnimationCompleted@5", "PlacasSolares 5 PlacasSolaresAnimationCompleted@5", "MolinosReset 1");
        for (int i = 0; i < 3; i++)
        {
            // Three windmills at x = 30 and z = -30, -20 and -10.
            Obj("Windmill" + i, molinos.transform, typeof(MeshRenderer), typeof(RemoveShadowScript)).At(30, 0, -30 + 10 * i);
        }

        var vegetation = launch.Vegetation = Obj("Vegetation", s);
        foreach (var tag in new[] { "Tree", "Aveto", "Palm" })
        {
            for (int i = 0; i < 4; i++)
            {
                // Rows run from x = -45 in steps of 6, with z = tag.Length * 5 - 45: Tree and Palm
                // (four letters) both fall at z = -25 and Aveto at -20. Each object is tagged with
                // its kind.
                Obj(tag + i, vegetation.transform, typeof(TreeScript), typeof(MeshRenderer), typeof(RemoveShadowScript)).At(-45 + 6 * i, 0, tag.Length * 5 - 45).tag = tag;
            }
        }
        launch.climas = new[] { Obj("ClimaHigh", s), Obj("ClimaLow", s) };

        var splines = main.splinesAnimationManager = Add<SplinesAnimationManager>("Splines", s);
        // The waypoints are siblings under Splines, not children of the mover: x at -40, 0 and 40
        // with z rising 5 per point, so Jeep runs (-40, 0, -40), (0, 0, -35), (40, 0, -30).
        splineMove Mover(string name, float z)
        {
            var mover = Add<splineMove>(name, splines.transform);
            mover.waypoints = new[] { -40, 0, 40 }.Select((x, i) => Obj(name + "Waypoint" + i, splines.transform).At(x, 0, z + i * 5).transform).ToArray();
            return mover;
        }
        splines.JeepAnimation = Mover("Jeep", -40);
        splines.LionessAnimation = Mover("Lioness", -35);
        splines.Person1Animation = Mover("Person1", 30);
        splines.TigerAnimation = Mover("Tiger", 35);

        var birds = Obj("Birds", s);
        var limit = Obj("BirdLimit", birds.transform, typeof(MeshFilter));
        // The mesh has no vertices. Only its 80 by 80 bounds give the birds' area.
        limit.GetComponent<MeshFilter>().mesh = new Mesh { name = "BirdLimit", bounds = new Bounds(Vector3.zero, new Vector3(80, 1, 80)) };
        var bird = Add<BirdScript>("Bird", birds.transform);
        bird.gameObject.At(0, 30, 0);
        bird.Limit = limit.transform;
        bird.eagleTarget = Obj("EagleTarget", birds.transform).At(10, 30, 10).transform;
        bird.mainObjectScript = main;
        bird.MoveSpeed = 10f;
        bird.MinDist = 2f;
        launch.GameObjectsToActivate = new[] { birds, Obj("People", s, typeof(PeopleScript)), Obj("RedCube", s, typeof(RedCubeScript)) };
        Obj("Compass", s, typeof(BoxCollider), typeof(RotateObjScript)).At(45, 2, -40).transform.localScale = Vector3.one * 5f;

        // Keyed by name for BuildUI. The label key comes from Snake, so "FreeRiver" reads
        // "overlay_free_river". Every overlay starts off.
        overlays = new[] { "FreeRiver", "Sediments", "FragmentedRiver", "Reconnected", "StillFree" }.ToDictionary(n => n, n =>
        {
            var overlay = Add<OverlayScript>(n + "Overlay", s);
            var label = Add<OverlayLabelScript>("Label", overlay.transform, typeof(TextMesh));
            label.parentOverlay = overlay;
            label.gameObject.AddComponent<LocalizedText>().key = "overlay_" + Snake(n);
            overlay.gameObject.SetActive(false);
            return overlay;
        });

        // The river game: the canoe rides +z from its start to the finish through ten flags, the
        // odd ones 0.8 to a side, and two speed boosts.
        river = Add<RiverGameScript>("RiverGame", s);
        // The river game's origin is (60, 1, -8) in game-structure space. Its children below are
        // placed relative to it.
        river.gameObject.At(60, 1, -8);
        river.waterScript = water;
        var canoe = river.canoeController = Add<CanoeController>("Canoe", river.transform, typeof(NavMeshAgent), typeof(BoxCollider));
        canoe.tag = "Player";
        canoe.GetComponent<NavMeshAgent>().speed = 1.5f;
        canoe.GetComponent<BoxCollider>().size = Vector3.one * 0.6f;
        var finish = Add<FinishBehavior>("Finish", river.transform, typeof(BoxCollider));
        // The finish line is a 3-wide trigger at z = 16, past the last flag.
        Trigger(finish, 0, 16, new Vector3(3, 1, 0.5f));
        // These fields are set through reflection because they are private. Start sits at the
        // river origin.
        PosterScene.F(canoe, "_initialPosition", Obj("Start", river.transform).transform, "_finishPoint", finish.transform);
        canoe.flags = Enumerable.Range(0, 10).Select(i =>
        {
            var flag = Add<FlagBehavior>("Flag" + i, river.transform, typeof(BoxCollider));
            flag.position = i;
            flag.increment = 1;
            // Flags at z = 1 + 1.4 * i (1 up to 13.6). Even flags sit at x = 0, flags 1, 5 and 9
            // at 0.8, and flags 3 and 7 at -0.8.
            return Trigger(flag, i % 2 == 0 ? 0 : i % 4 == 1 ? 0.8f : -0.8f, 1 + 1.4f * i, Vector3.one * 0.6f);
        }).ToArray();
        foreach (var z in new[] { 4.5f, 11.5f })
        {
            // Two strip triggers at z = 4.5 and 11.5 that set speed 3, double the agent's 1.5.
            Trigger(Add<IncreseSpeedBehavior>("Boost" + z, river.transform, typeof(BoxCollider)), 0, z, new Vector3(3, 1, 0.3f)).speed = 3f;
        }
        var game = Add<GameController>("GameController", river.transform);
        game.riverGameScript = river;
        game.GameFinished.AddListener(score => river.CanoeAnimationFinished());
        // Listeners run in the order added: the river script is told first, then the canoe stops.
        game.GameFinished.AddListener(score => canoe.StopGame());
        // Switched off after its children are built, so it waits for its story step.
        river.gameObject.SetActive(false);
        var splineCanoe = Add<CanoeScript>("SplineCanoe", s, typeof(splineMove));
        splineCanoe.Target = river.gameObject;
        // Waypoints at (62, 1, -8) and (62, 1, 8) span the river game's start to its finish (local
        // z 0 to 16), 2 to the side.
        splineCanoe.GetComponent<splineMove>().waypoints = new[] { 0, 16 }.Select(z => Obj("SplineCanoeWaypoint" + z, s).At(62, 1, z - 8).transform).ToArray();

        items = Items.Select((n, i) =>
        {
            var item = Add<InteractiveElementScript>("Item" + n, s, typeof(BoxCollider), typeof(AudioElementScript), typeof(BlueCubeScript));
            item.gameObject.At(-42 + 12 * i, 5, 10).transform.localScale = Vector3.one * 5f;
            // The steps come from the cast of i + 1, so the first item is step 1.
            item.collectionStep = (CollectionStep)(i + 1);
            item.minimumDistance = 40f;
            // The key is lower case: "collection_fish_name".
            item.gameObject.AddComponent<LocalizedElement>().key = "collection_" + n.ToLower() + "_name";
            item.GetComponent<AudioSource>().clip = new AudioClip("Clue" + n, 3f);
            // The clue clip is 3 s and does not play on its own at start.
            item.GetComponent<AudioSource>().playOnAwake = false;
            // A small focus marker on each item (radius 0.3) that turns at 90 degrees per second
            // and bobs at 0.3.
            var marker = item.SelectedCollectionMarker = Add<CollectionMarkerScript>("CollectionMarker" + n, item.transform, typeof(SpriteRenderer), typeof(SphereCollider), typeof(SelectedMarkerScript));
            marker.GetComponent<SphereCollider>().radius = 0.3f;
            marker.interactiveElement = item;
            marker.unfocusSprite = new Sprite { name = "CollectionUnfocused" };
            marker.focusSprite = new Sprite { name = "CollectionFocused" };
            marker.GetComponent<SelectedMarkerScript>().yRotationSpeed = 90f;
            marker.GetComponent<SelectedMarkerScript>().yTranslationSpeed = 0.3f;
            return item;
        }).ToArray();
    }

    /// <summary>One device's UI layer, with every lifecycle layer, the story and the collection.</summary>
    static UIGlobalLayerScript BuildUI(string name, bool active)
    {
        var ui = Add<UIGlobalLayerScript>(name, null, typeof(RectTransform), typeof(Canvas));
        var t = ui.transform;
        if (!active)
        {
            // Kept off the roots list, this layer stays inactive after Build.
            roots.Remove(ui.gameObject);
        }
        ui.mainObjectScript = main;
        ui.musicManagerScript = music;
        ui.arPlaneVisualizer = planes;

        // Each Info layer starts hidden. Its ready button, when given, calls the layer's handler
        // with null.
        ui.loadingLayerScript = Info<LoadingScript>("LoadingLayer", t, "loading_text", null);
        Btn("ButtonGetIt", ui.loadingLayerScript.transform, "button_get_it", () => ui.loadingLayerScript.ButtonGetItClicked(null));
        var about = ui.aboutLayerScript = Info<AboutLayerScript>("AboutLayer", t, "about_text", l => () => l.ButtonReadyClicked(null));
        about.transform.Find("Text").gameObject.AddComponent<ChineseTextBehaviour>();
        // The about text gets both Chinese text handling and best fit turned off.
        about.transform.Find("Text").GetComponent<LocalizedText>().disableBestFit = true;
        var title = Label("Title", about.transform, "about_title").AddComponent<ResponsiveTextController>();
        // The title's font size for each device.
        title.sizeIpad = 40;
        title.sizeIphone = 28;
        title.sizeIphoneX = 32;
        title.sizePixelXL = 36;
        var logo = Add<LocalizedImage>("Logo", about.transform, typeof(RectTransform), typeof(Image));
        logo.Locales = new[] { SystemLanguage.English, SystemLanguage.Spanish, SystemLanguage.French, SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional };
        // One sprite per locale, in the same order as Locales.
        logo.Images = logo.Locales.Select(l => new Sprite { name = "Logo" + l }).ToArray();
        var frame = Add<ResponsiveObjectController>("Frame", about.transform, typeof(RectTransform));
        frame.ipadObject = UI("FrameIPad", frame.transform);
        frame.iphoneObject = UI("FrameIPhone", frame.transform);
        frame.iphoneXObject = UI("FrameIPhoneX", frame.transform);
        frame.pixelXLObject = UI("FramePixelXL", frame.transform);
        ui.cameraLayerScript = Info<CameraLayerScript>("CameraLayer", t, "camera_info_text", l => () => l.ButtonReadyClicked(null));
        ui.surfaceLayerScript = Info<SurfaceLayerScript>("SurfaceLayer", t, "surface_info_text", l => () => l.ButtonReadyClicked(null));
        ui.distanceLayerScript = Info<DistanceLayerScript>("DistanceLayer", t, "distance_info_text", l => () => l.ButtonReadyClicked(null));
        ui.movingLayerScript = Info<MovingLayerScript>("MovingLayer", t, "moving_info_text", l => () => l.ButtonReadyClicked(null));
        var look = ui.lookingForSurfaceLayerScript = Info<LookingForSurfaceLayerScript>("LookingForSurfaceLayer", t, null, null);
        // Three hints that do not appear on start, keyed "surface_hint_1" to "surface_hint_3".
        look.hints = new[] { 1, 2, 3 }.Select(i => Appearing(Label("Hint" + i, look.transform, "surface_hint_" + i), false)).ToArray();

        var pos = ui.positioningLayerScript = Info<PositioningLayerScript>("PositioningLayer", t, null, null);
        pos.globalUILayerScript = ui;
        pos.m_ARController = ar;
        // Private field, set through reflection to the whole main object.
        PosterScene.F(pos, "m_LevelGeometry", main.gameObject);
        Appearing(Btn("ButtonOk", pos.transform, "button_ok", () => pos.ObjectPositionedOk(null)), true);
        Appearing(Label("Bubble", pos.transform, "positioning_text"), true);
        // These two hints wait to be shown, while the OK button and the bubble appear on start.
        pos.TouchToMove = Appearing(Label("TouchToMove", pos.transform, "positioning_touch_to_move"), false);
        pos.PinchToResize = Appearing(Label("PinchToResize", pos.transform, "positioning_pinch_to_resize"), false);

        var ham = ui.hamburguerLayerScript = Add<HamburguerLayerScript>("HamburguerLayer", t, typeof(RectTransform), typeof(CanvasGroup));
        Btn("ButtonMenu", ham.transform, null, () => ui.OpenMenuTapped(null));
        var menuLayer = ui.menuLayerScript = Add<MenuLayerScript>("MenuLayer", t, typeof(RectTransform));
        menuLayer.globalUILayerScript = ui;
        Btn("ButtonRestart", menuLayer.transform, "menu_restart", () => menuLayer.ButtonRestartClicked(null));
        Btn("ButtonChangePosition", menuLayer.transform, "menu_change_position", () => menuLayer.ButtonChangePositionClicked(null));
        Btn("ButtonAbout", menuLayer.transform, "menu_about", () => menuLayer.ButtonAboutClicked(null));
        // The menu starts closed.
        menuLayer.gameObject.SetActive(false);

        var inGame = ui.inGameLayerScript = Add<InGameLayerScript>("InGameLayer", t, typeof(RectTransform));
        var score = inGame.scoreScript = Add<ScoreScript>("Score", inGame.transform, typeof(RectTransform));
        Label("Title", score.transform, "score_title");
        score.percentageText = Label("Percentage", score.transform, null).GetComponent<Text>();
        score.progressBar = (RectTransform)UI("Bar", score.transform).transform;
        var completed = score.completedLayerScript = Info<CompletedLayerScript>("CompletedLayer", t, "completed_text", null);
        Btn("ButtonGetIt", completed.transform, "button_get_it", () => completed.ButtonGetItClicked(null));
        Btn("ButtonShare", completed.transform, "button_share", () => completed.ButtonShareClicked(null));

        var story = ui.storyLayerScript = Info<StoryLayerScript>("StoryLayer", t, null, null);
        story.globalUILayerScript = ui;
        story.inGameLayerScript = inGame;
        story.mainObjectScript = main;
        story.StoryStepTitle = Label("Title", story.transform, null).GetComponent<Text>();
        var menu = UI("Menu", story.transform);
        // Seven menu entries for StoryStep 0 to 6, the same count as storySteps built below. Each
        // entry is named after its enum value.
        story.menuStorySteps = Enumerable.Range(0, 7).Select(i =>
        {
            var entry = Add<MenuStoryStepScript>("Menu" + (StoryStep)i, menu.transform, typeof(RectTransform));
            entry.storyStep = (StoryStep)i;
            entry.mainImage = Add<Image>("MainImage", entry.transform, typeof(RectTransform));
            entry.blueDotImage = Add<Image>("BlueDot", entry.transform, typeof(RectTransform));
            entry.gameObject.AddComponent<Button>().onClick.AddListener(() => entry.ButtonMenuClicked(null));
            return entry;
        }).ToArray();

        var steps = Add<StoryStepsManager>("Steps", story.transform, typeof(RectTransform));
        story.StepsGO = steps.gameObject;
        steps.buttonActivate = Appearing(Btn("ButtonActivate", steps.transform, "button_activate", () => steps.ButtonActivateClicked(null)), false);
        steps.buttonGetIt = Appearing(Btn("ButtonGetIt", steps.transform, "button_get_it", () => steps.ButtonGetItClicked(null)), false);
        steps.buttonGetIt.gameObject.AddComponent<AndroidUIElementScript>().ScalePosition = true;
        // Placed 150 units up, with its position scaled by the Android UI element.
        steps.buttonGetIt.transform.localPosition = new Vector3(0f, 150f, 0f);
        // Five special buttons, each calling the same get-it handler.
        var special = Enumerable.Range(1, 5).Select(i => Appearing(Btn("ButtonSpecialStep" + i, steps.transform, "button_special_step" + i, () => steps.ButtonGetItClicked(null)), false)).ToArray();
        steps.buttonSpecialStep1 = special[0];
        steps.buttonSpecialStep2 = special[1];
        steps.buttonSpecialStep3 = special[2];
        steps.buttonSpecialStep4 = special[3];
        steps.buttonSpecialStep5 = special[4];

        // Each screen is a hidden child with a bubble keyed by both names in Snake form: "Step1"
        // and "WaterJourneyScreen" give "step1_water_journey_screen".
        T Step<T>(string stepName, params string[] screens) where T : StoryStepScript
        {
            var step = Add<T>(stepName, steps.transform, typeof(RectTransform));
            step.storyStepsManager = steps;
            step.screens = screens.Select(n =>
            {
                var screen = UI(n, step.transform);
                Appearing(Label("Bubble", screen.transform, Snake(stepName) + "_" + Snake(n)), true);
                screen.SetActive(false);
                return screen;
            }).ToArray();
            return step;
        }
        var tutorial = Step<TutorialStep>("Tutorial", "FirstScreen", "SecondScreen", "ThirdScreen", "FourthScreen", "FifthScreen", "SixthScreen");
        tutorial.hintWhenVisible = Appearing(Label("HintVisible", tutorial.screens[0].transform, "tutorial_hint_visible"), false);
        tutorial.hintWhenNotVisible = Appearing(Label("HintNotVisible", tutorial.screens[0].transform, "tutorial_hint_not_visible"), false);
        tutorial.freeRiverOverlay = overlays["FreeRiver"];
        var step1 = Step<StoryStep1Script>("Step1", "FirstScreen", "WaterJourneyScreen", "SedimentsScreen");
        step1.musicManagerScript = music;
        step1.sedimentsOverlay = overlays["Sediments"];
        var step2 = Step<StoryStep2Script>("Step2", "EnergyDemandScreen", "FragmentedRiverScreen");
        step2.musicManagerScript = music;
        step2.fragmentedOverlay = overlays["FragmentedRiver"];
        var step3 = Step<StoryStep3Script>("Step3", "FreeRiverScreen", "ReconnectedScreen");
        step3.musicManagerScript = music;
        step3.reconnectedOverlay = overlays["Reconnected"];
        var step4 = Step<StoryStep4Script>("Step4", "SustainableScreen", "RightDamScreen", "StillFreeScreen");
        step4.stillFreeOverlay = overlays["StillFree"];
        // Steps 1 to 4 share the same water and windmill scripts.
        foreach (StoryStepScript step in new StoryStepScript[] { step1, step2, step3, step4 })
        {
            step.waterScript = water;
            step.molinosScript = molinos;
        }
        var step5 = Step<StoryStep5Script>("Step5", "CanoeWelcomeScreen", "CanoeStartScreen", "CanoeScreen", "CanoeResultScreen");
        step5.riverGameScript = river;
        step5.inGameLayerScript = inGame;
        step5.storyLayerMenu = menu;
        step5.musicManagerScript = music;
        // Screen 1 offers the ride or a skip.
        Btn("ButtonRide", step5.screens[1].transform, "button_ride", () => step5.ButtonRideClicked(null));
        Btn("ButtonSkip", step5.screens[1].transform, "button_skip", () => step5.ButtonSkipClicked(null));
        step5.scoreText = Label("Score", step5.screens[2].transform, null).GetComponent<Text>();
        // Ten dots, one per river flag.
        step5.dots = Enumerable.Range(0, 10).Select(i => Add<Image>("Dot" + i, step5.screens[2].transform, typeof(RectTransform))).ToArray();
        // The steering control feeds the canoe controller's input.
        Add<SteeringInput>("Steering", step5.screens[2].transform, typeof(RectTransform)).changed.AddListener(river.canoeController.SetInput);
        // The result screen's continue button uses the skip handler.
        Btn("ButtonContinue", step5.screens[3].transform, "button_get_it", () => step5.ButtonSkipClicked(null));
        Btn("ButtonShare", step5.screens[3].transform, "button_share", () => step5.ButtonShareClicked(null));
        var step6 = Step<StoryStep6Script>("Step6", "DataMapScreen", "FinishedScreen", "AllCompletedScreen");
        Btn("ButtonWallConfirm", step6.screens[0].transform, "button_wall_confirm", () => step6.ButtonWallConfirmClicked(null));
        Btn("ButtonWallDiscard", step6.screens[0].transform, "button_wall_discard", () => step6.ButtonWallDiscardClicked(null));
        Btn("ButtonSkip", step6.screens[0].transform, "button_skip", () => step6.ButtonSkipClicked(null));
        Btn("ButtonShare", step6.screens[1].transform, "button_share", () => step6.ButtonShareClicked(null));
        Btn("ButtonShare", step6.screens[2].transform, "button_share", () => step6.ButtonShareClicked(null));
        // Tutorial first, then steps 1 to 6, in the same order as the seven menu entries.
        story.storySteps = new StoryStepScript[] { tutorial, step1, step2, step3, step4, step5, step6 };

        var collection = ui.yourCollectionScript = Add<YourCollectionScript>("YourCollection", t, typeof(RectTransform), typeof(CanvasGroup));
        Btn("ButtonCollection", collection.transform, "collection_title", () => collection.OpenYourCollectionTapped(null));
        collection.CounterText = Label("Counter", collection.transform, null).GetComponent<Text>();
        var panel = UI("Panel", collection.transform, typeof(Canvas));
        collection.stepsAppearingElement = panel.GetComponent<Canvas>();
        // The entries are built from items, so Items[i] names entry i. The story layer and the
        // collection share the one array.
        collection.steps = story.menuCollectionSteps = items.Select((item, i) =>
        {
            var entry = Add<MenuCollectionStepScript>("Entry" + Items[i], panel.transform, typeof(RectTransform), typeof(Image));
            entry.interactiveElementScript = item;
            entry.gameObject.AddComponent<Button>().onClick.AddListener(() => entry.ButtonMenuClicked(null));
            var card = entry.collectionStepScript = Add<CollectionStepScript>("Card" + Items[i], collection.transform, typeof(RectTransform));
            Appearing(Btn("ButtonCollect", card.transform, "button_collect", () => card.ButtonCollectClicked(null)), true);
            // The card text key is "collection_fish_text". The card starts hidden.
            Appearing(Label("Bubble", card.transform, "collection_" + Items[i].ToLower() + "_text"), true);
            Appearing(Btn("ButtonClose", card.transform, "button_close", () => card.ButtonCloseClicked(null)), true);
            card.gameObject.SetActive(false);
            return entry;
        }).ToArray();
        return ui;
    }

    // Builders

    /// <summary>A new object under the parent; a root starts inactive until Build ends.</summary>
    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        // A root starts inactive and is listed for Build to activate. A child keeps its local
        // values.
        var go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent, false);
        }
        foreach (var type in components)
        {
            // Components are added in the given order, before any component that Add puts on last.
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>
    /// The RectTransform goes first, so later UI components find it.
    /// </summary>
    static GameObject UI(string name, Transform parent, params Type[] components) => Obj(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());

    static T Add<T>(string name, Transform parent, params Type[] components) where T : Component => Obj(name, parent, components).AddComponent<T>();

    static GameObject At(this GameObject go, float x, float y, float z, float pitch = 0f)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        // Sets a pitch only and replaces any earlier rotation.
        go.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
        return go;
    }

    /// <summary>A UI text, localized when a key is given.</summary>
    static GameObject Label(string name, Transform parent, string key)
    {
        var go = UI(name, parent, typeof(Text));
        if (key != null)
        {
            // With a null key the text stays unlocalized, to be filled by its script.
            go.AddComponent<LocalizedText>().key = key;
        }
        return go;
    }

    static GameObject Btn(string name, Transform parent, string key, UnityAction click)
    {
        var go = Label(name, parent, key);
        // A button is a label with a Button, so its text is localized the same way.
        go.AddComponent<Button>().onClick.AddListener(click);
        return go;
    }

    static AppearingElement Appearing(GameObject go, bool appearOnStart)
    {
        var element = go.AddComponent<AppearingElement>();
        element.AppearOnStart = appearOnStart;
        return element;
    }

    /// <summary>A lifecycle layer (hidden until its state), with its text and ready button.</summary>
    static T Info<T>(string name, Transform parent, string key, Func<T, UnityAction> ready) where T : MonoBehaviour
    {
        var layer = Add<T>(name, parent, typeof(RectTransform));
        if (key != null)
        {
            // With a null key the layer gets no text. With a null ready it gets no button.
            Label("Text", layer.transform, key);
        }
        if (ready != null)
        {
            Btn("ButtonReady", layer.transform, "button_ready", ready(layer));
        }
        // Hidden after its children exist, so they are built under an inactive layer.
        layer.gameObject.SetActive(false);
        return layer;
    }

    static void MeshBox(string name, int layer, Vector3 center, Vector3 size)
    {
        var go = Obj(name, null, typeof(MeshFilter), typeof(MeshCollider));
        // A root, so it starts inactive until Build ends. The layer is set on the object only.
        go.layer = layer;
        go.GetComponent<MeshFilter>().mesh = new Mesh { name = name, bounds = new Bounds(center, size) };
    }

    static T Trigger<T>(T c, float x, float z, Vector3 size) where T : Component
    {
        // y is always 0 in the parent's space.
        c.gameObject.At(x, 0, z);
        c.GetComponent<BoxCollider>().size = size;
        c.GetComponent<BoxCollider>().isTrigger = true;
        return c;
    }

    /// <summary>Clips as "Name seconds Function@second ...".</summary>
    static void Clips(GameObject go, params string[] specs)
    {
        foreach (var w in specs.Select(s => s.Split(' ')))
        {
            // Lengths and event times go through int.Parse, so they must be whole seconds: "4.5"
            // throws FormatException. The object needs an Animator.
            var clip = new AnimationClip(w[0], int.Parse(w[1]));
            foreach (var e in w.Skip(2).Select(e => e.Split('@')))
            {
                clip.AddEvent(new AnimationEvent { functionName = e[0], time = int.Parse(e[1]) });
            }
            go.GetComponent<Animator>().clips.Add(clip);
        }
    }

    /// <summary>
    /// Puts an underscore before each capital letter after the first and lowers everything:
    /// "FragmentedRiver" gives "fragmented_river" and "ABC" gives "a_b_c". Digits are kept as they
    /// are.
    /// </summary>
    static string Snake(string s) => string.Concat(s.Select((c, i) => (i > 0 && char.IsUpper(c) ? "_" : "") + char.ToLower(c)));
}
