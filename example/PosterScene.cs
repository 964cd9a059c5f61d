using System;
using System.Collections.Generic;
using System.Reflection;
using CALLAVEL;
using GoogleARCore;
using GoogleARCore.Examples.HelloAR;
using Lean.Touch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.XR.iOS;

/// <summary>
/// Builds the "MainPosterScene" in code, wired as the inspector would: the app states, the managers,
/// the AR anchors with the main objects, the UI panels, buttons and toggles.
/// </summary>
public static class PosterScene
{
    /// <summary>The name of the poster that the image anchor waits for.</summary>
    public const string PosterImage = "RiverPoster";

    const int Layers = 3;

    // The models (and their info texts) and the layers, named after the entries of the localization tables.
    static readonly string[] Models = { "dam", "fish", "windmill" }, LayerNames = { "fragmented_river", "free_river", "reconnected" };
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Creates every object inactive, fills the fields, then activates the scene's roots, so Awake
    /// and OnEnable see the inspector values as on a scene load.
    /// </summary>
    public static void Build()
    {
        roots.Clear();
        GameObject cameraObject = G("Main Camera");
        cameraObject.tag = "MainCamera";
        Camera camera = A<Camera>(cameraObject);
        A<LocalizationManager>(G("LocalizationManager"));
        A<LeanTouch>(G("LeanTouch"));

        // Managers and states, filled once the scene objects below exist.
        GameObject managers = G("Managers");
        AppManager app = A<AppManager>(G("AppManager", managers));
        GameObject states = G("States", managers);
        IntroState intro = A<IntroState>(G("IntroState", states));
        ScanningState scanning = A<ScanningState>(G("ScanningState", states));
        PositioningState positioning = A<PositioningState>(G("PositioningState", states));
        TutorialState tutorial = A<TutorialState>(G("TutorialState", states));
        MainState main = A<MainState>(G("MainState", states));
        F(app, "states", new GameState[] { intro, scanning, positioning, tutorial, main });
        UIManager ui = A<UIManager>(G("UIManager", managers));
        A<InputManager>(G("InputManager", managers), "inputCamera", camera, "tapLayerMask", (LayerMask)(-1));
        A<ObjectRegistryManager>(G("ObjectRegistryManager", managers));
        ARSwitchManager arSwitch = A<ARSwitchManager>(G("ARSwitchManager", managers));
        LayersManager layers = A<LayersManager>(G("LayersManager", managers));
        ModelInstantiator models = A<ModelInstantiator>(G("ModelInstantiator", managers), "instantiationDuration", 0.5f);
        ARReferenceImage poster = new ARReferenceImage { imageName = PosterImage };
        A<GenerateImageAnchorFreeRivers>(G("ImageAnchor", managers), "referenceImage", poster);

        // AR device containers, anchors and the two main objects (floor and poster).
        GameObject ar = G("AR");
        GameObject arCore = G("ARCore", ar, false);
        F(arSwitch, "ARCoreContainer", arCore);
        GameObject planeObject = MainObject(ar, "MainObjectAnchor", false);
        GameObject imageObject = MainObject(ar, "MainObjectImageAnchor", true);
        F(arSwitch, "arMainObjectAnchor", planeObject.transform.parent.gameObject, "arMainObjectImageAnchor", imageObject.transform.parent.gameObject);
        GameObject content = planeObject.transform.Find("Content").gameObject;
        Interactive(content, "Dam", new Vector3(-0.3f, 0.1f, 0), false, ui, 0);
        Interactive(content, "Fish", new Vector3(0.3f, 0.1f, 0), true, ui, 1);
        GameObject animations = G("Animations", content);

        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject[] modelPrefabs = new GameObject[Layers];
        for (int i = 0; i < Layers; i++)
        {
            modelPrefabs[i] = G(Models[i], prefabs);
        }
        F(models, "modelPrefabs", modelPrefabs, "modelParentPlane", content.transform.Find("Models"), "modelParentImage", imageObject.transform.Find("Models"));

        GameObject particles = G("Particles");
        GameObject[] particleObjects = { G("ParticlesNear", particles, false), G("ParticlesFar", particles, false) };

        // The UI: the state panels 0 to 3, then MainPanels.SQUARES and LAYERS_PANEL.
        GameObject canvas = G("Canvas");
        A<Canvas>(canvas);
        GameObject introPanel = P(canvas, "IntroPanel", true);
        G("Logo", introPanel);
        GameObject scanningPanel = P(canvas, "ScanningPanel");
        GameObject hints = G("Hints", scanningPanel);
        GameObject[] hintObjects = { G("HintMove", hints), G("HintSurface", hints), G("HintPoster", hints) };
        F(scanning, "arCoreController", A<ARCoreMainController>(arCore), "particleObjects", particleObjects, "hints", hintObjects,
            "hintAnim", Clip(hints, "StartHints", 12), "hintAnimeIphoneX", Clip(G("HintsIphoneX", scanningPanel, false), "StartHints", 12));

        GameObject positioningPanel = P(canvas, "PositioningPanel");
        B(positioningPanel, "DoneButton", positioning.DonePositioning);
        GameObject tutorialPanel = P(canvas, "TutorialPanel");
        GameObject tutorial1 = P(tutorialPanel, "Tutorial1");
        GameObject tutorial2 = P(tutorialPanel, "Tutorial2");
        B(tutorial1, "NextButton", tutorial.NextButtonTutorial);
        B(tutorial2, "DoneButton", tutorial.SkipTutorial);
        B(tutorialPanel, "SkipButton", tutorial.SkipTutorial);
        F(tutorial, "tutorial1", tutorial1, "tutorial2", tutorial2);

        GameObject squares = P(canvas, "SquaresPanel");
        B(squares, "LayersButton", main.OpenLayersButton);
        B(squares, "PreviousLayerButton", ui.PreviousLayerButton);
        B(squares, "NextLayerButton", ui.NextLayerButton);
        B(squares, "ClearButton", ui.ClearInfoAndModels);
        B(squares, "MenuButton", ui.ShowMenu);
        B(squares, "HideObjectButton", planeObject.GetComponent<ARMainObject>().Disappear);
        GameObject reposition = B(squares, "RepositionButton", () => app.GoToState(GameStates.Positioning)).gameObject;
        GameObject separator = G("RepositionSeparator", squares);
        Toggle scale = Tg(squares, "ScaleButton");
        scale.onValueChanged.AddListener(A<RealSizeButton>(scale.gameObject, "targetObject", content).ToggleSize);
        Toggle animation = Tg(squares, "AnimationToggle");
        animation.onValueChanged.AddListener(A<UIAnimation>(animation.gameObject, "targetGO", animations).ToggleAnimation);
        Tg(squares, "HiddenLayerToggle").onValueChanged.AddListener(layers.ToggleHiddenLayer);
        Text layerTitle = Tx(squares, "LayerTitle", "overlay_fragmented_river");
        Text layerTitleIphone = Tx(squares, "LayerTitleIphone", "overlay_fragmented_river");
        layerTitleIphone.gameObject.SetActive(false);
        Image layerImage = A<Image>(G("LayerImage", squares));

        GameObject layersPanel = P(canvas, "LayersPanel");
        Toggle[] layerToggles = new Toggle[Layers];
        for (int i = 0; i < Layers; i++)
        {
            layerToggles[i] = Tg(layersPanel, "LayerToggle" + i);
        }
        Group(layerToggles, (toggle, on) => layers.CheckLayers(on));
        B(layersPanel, "ClearLayersButton", layers.ClearAllLayers);
        B(layersPanel, "CloseButton", main.CloseLayersButton);

        // Each detection mode has its own layer set: the layers, their buttons with a model toggle and
        // an intro button, and the hidden layer, under one container.
        foreach (string mode in new[] { "Plane", "Image" })
        {
            GameObject container = P(canvas, "Layers" + mode);
            GameObject[] layerPanels = new GameObject[Layers], buttonPanels = new GameObject[Layers];
            Toggle[] modelToggles = new Toggle[Layers];
            for (int i = 0; i < Layers; i++)
            {
                int index = i;
                layerPanels[i] = P(container, "Layer" + i);
                buttonPanels[i] = P(container, "Layer" + i + "Buttons");
                modelToggles[i] = Tg(buttonPanels[i], "ModelToggle");
                A<ToggleIndexIndicator>(modelToggles[i].gameObject, "index", i);
                B(buttonPanels[i], "IntroButton", () => ui.ShowLayerIntro(index));
            }
            Group(modelToggles, (toggle, on) => ui.TouchedModelToggle(toggle));
            F(layers, "layers" + mode, layerPanels, "layers" + mode + "Buttons", buttonPanels, "layers" + mode + "Toggles", modelToggles,
                "hiddenLayer" + mode, P(container, "HiddenLayer"), "layerContainer" + mode, container);
        }
        F(layers, "toggles", layerToggles, "modelToShow", new[] { 0, 1, 2 });

        // The info window, shared by the model info and the layer intro.
        GameObject info = P(canvas, "InfoWindow");
        Text infoTitle = Tx(info, "Title", "collection_dam_name");
        Image infoImage = A<Image>(G("Image", info));
        GameObject scroll = G("ScrollView", info);
        A<ScrollRect>(scroll);
        Text infoText = Tx(G("Viewport", scroll), "Text", "collection_dam_text");
        GameObject intros = G("LayerIntro", info);
        Text introText = Tx(intros, "Text", "step2_fragmented_river_screen");
        B(info, "CloseButton", () => ui.CloseInfoWindow(true));
        B(info, "CloseIntroButton", ui.CloseLayerIntro);

        // The menu in its three sizes; the platform picks one.
        GameObject[] menus = new GameObject[3];
        string[] menuNames = { "LargeMenu", "SmallMenu", "XMenu" };
        for (int i = 0; i < 3; i++)
        {
            menus[i] = G(menuNames[i], canvas, false);
            B(menus[i], "CloseButton", ui.HideMenu);
            B(menus[i], "BackButton", ui.BackToExperienceButton);
            B(menus[i], "FreeFlowingButton", () => ui.OpenFreeFlowingWebsiteWebsite(null));
            B(menus[i], "FreshWaterButton", () => ui.OpenDORTEVANFreshWaterWebsite(null));
            B(menus[i], "StudioButton", () => ui.OpenSylaLiaWebsite(null));
            B(menus[i], "PrivacyButton", () => ui.OpenPrivacyWebsite(null));
            B(menus[i], "DortevanButton", () => ui.OpenDORTEVANWebsite(null));
        }

        Sprite[] sprites = Array.ConvertAll(Models, n => new Sprite { name = n });
        F(ui, "panels", new[] { introPanel, scanningPanel, positioningPanel, tutorialPanel, squares, layersPanel },
            "modelInstantiator", models, "layersManager", layers,
            "infoTexts", Keys("collection_{0}_text", Models), "infoTitles", Keys("collection_{0}_name", Models),
            "layerTitles", Keys("overlay_{0}", LayerNames), "layerIntroTexts", new[] { "step2_fragmented_river_screen", "step3_free_river_screen", "step3_reconnected_screen" }, "infoSprites", sprites, "layerSprites", sprites,
            "infoText", infoText, "infoTitle", infoTitle, "layerTitle", layerTitle, "layerTitleIphone", layerTitleIphone,
            "infoImage", infoImage, "layerImage", layerImage, "infoTextContainer", info, "repositionButton", reposition,
            "repositionSeparator", separator, "scaleButton", scale.gameObject, "layerIntroText", introText,
            "largeMenu", menus[0], "smallMenu", menus[1], "xMenu", menus[2]);

        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    /// <summary>An anchor (inactive until the device finds it) holding a main object and its model parent.</summary>
    static GameObject MainObject(GameObject parent, string anchorName, bool isImage)
    {
        GameObject mainObject = G("MainObject", G(anchorName, parent, false));
        GameObject indicator = G("FloorIndicator", mainObject, false);
        A<ARMainObject>(mainObject, "floorIndicator", isImage ? null : indicator, "isImage", isImage);
        G("Models", isImage ? mainObject : G("Content", mainObject));
        return mainObject;
    }

    /// <summary>An interactive object with a collider: a tap opens its model's info, a double tap clears it,
    /// nearness shows its label.</summary>
    static void Interactive(GameObject parent, string name, Vector3 position, bool ignoreHighlights, UIManager ui, int model)
    {
        GameObject go = G(name, parent);
        go.transform.localPosition = position;
        A<BoxCollider>(go).size = Vector3.one * 0.2f;
        GameObject label = G("Label", go, false);
        ARInteractiveObject io = A<ARInteractiveObject>(go, "enableProximity", true, "enableInScreen", true, "ignoreHighlights", ignoreHighlights);
        io.onClick.AddListener(() => ui.TouchedModel(model));
        io.onDoubleClick.AddListener(ui.ClearInfoAndModels);
        io.onInProximity.AddListener(() => label.SetActive(true));
        io.onOutProximity.AddListener(() => label.SetActive(false));
    }

    static string[] Keys(string format, string[] names)
    {
        return Array.ConvertAll(names, n => string.Format(format, n));
    }

    /// <summary>A new object: a scene root (activated at the end of Build) or a child.</summary>
    static GameObject G(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            roots.Add(go);
            active = false;
        }
        else
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>A UI panel that fades through its CanvasGroup.</summary>
    static GameObject P(GameObject parent, string name, bool shown = false)
    {
        GameObject go = G(name, parent);
        CanvasGroup group = A<CanvasGroup>(go);
        group.alpha = shown ? 1 : 0;
        group.interactable = group.blocksRaycasts = shown;
        return go;
    }

    static Button B(GameObject parent, string name, UnityAction onClick)
    {
        Button button = A<Button>(G(name, parent));
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A toggle, off as placed in the scene.</summary>
    static Toggle Tg(GameObject parent, string name)
    {
        Toggle toggle = A<Toggle>(G(name, parent));
        toggle.isOn = false;
        return toggle;
    }

    static Text Tx(GameObject parent, string name, string key)
    {
        GameObject go = G(name, parent);
        A<LocalizedText>(go, "key", key);
        return A<Text>(go);
    }

    /// <summary>
    /// Lets at most one of the toggles be on, as a ToggleGroup that allows all off (the others switch off
    /// first), then wires each toggle's change to the handler.
    /// </summary>
    static void Group(Toggle[] toggles, Action<Toggle, bool> handler)
    {
        foreach (Toggle toggle in toggles)
        {
            Toggle self = toggle;
            toggle.onValueChanged.AddListener(on =>
            {
                foreach (Toggle other in toggles)
                {
                    if (on && other != self)
                    {
                        other.isOn = false;
                    }
                }
            });
            toggle.onValueChanged.AddListener(on => handler(self, on));
        }
    }

    /// <summary>An animator with one blank clip.</summary>
    static Animator Clip(GameObject go, string clip, float length)
    {
        Animator animator = A<Animator>(go);
        animator.clips.Add(new AnimationClip(clip, length));
        return animator;
    }

    /// <summary>Adds a component (the engine fills its serialized defaults) and sets the given fields.</summary>
    static T A<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        F(component, fields);
        return component;
    }

    /// <summary>Sets fields (private ones too, as the inspector does) from name and value pairs.</summary>
    internal static void F(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            for (Type type = target.GetType(); field == null; type = type.BaseType)
            {
                field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            field.SetValue(target, fields[i + 1]);
        }
    }
}
