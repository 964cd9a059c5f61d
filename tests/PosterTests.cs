/*
 * Drives the poster scene through whole user sessions and asserts on the resulting objects, UI
 * state and log. Each test loads the scene, moves the camera, feeds plane and image anchors
 * through the AR session's raise methods, and sends touch, key and button commands as text through
 * Do. Wait lets time run between steps so fades and tweens can finish. The static helpers look the
 * managers and scene objects up on every call, so they stay valid after a reload. Several tests
 * build on Place and EnterCustomizing, which take the app past the intro and the positioning step
 * first.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.iOS;
using Xunit;

/// <summary>
/// Jobs 15 to 22: the poster scene ("MainPosterScene") driven as the device and the user would.
/// </summary>
public class PosterTests : EngineTest
{
    /// <summary>
    /// One frame at 30 frames per second: the 75 steps in NewerPanelRequestReplacesTheWaitingOne
    /// add up to 2.5 seconds.
    /// </summary>
    const float Dt = 1f / 30f;
    /// <summary>
    /// The floor point the default camera looks straight at: from (0, 1, 0) pitched 45° down, the
    /// view ray drops 1 m over 1 m forward, so it meets y = 0 at z = 1 and Floor sits at the screen
    /// centre.
    /// </summary>
    static readonly Vector3 Floor = new Vector3(0, 0, 1);

    /// <summary>
    /// Looked up on each use rather than cached, so tests that reload the scene still reach the
    /// live instance.
    /// </summary>
    static AppManager App => UnityEngine.Object.FindObjectOfType<AppManager>();
    static UIManager UI => UnityEngine.Object.FindObjectOfType<UIManager>();
    static T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();
    static Transform MainObject => Find("AR/MainObjectAnchor/MainObject").transform;
    /// <summary>
    /// Needs full alpha and interactable together, so a panel part-way through a fade is neither
    /// Shown nor Hidden.
    /// </summary>
    static bool Shown(string path) => Get<CanvasGroup>(path).alpha == 1 && Get<CanvasGroup>(path).interactable;
    static bool Hidden(string path) => Get<CanvasGroup>(path).alpha == 0 && !Get<CanvasGroup>(path).interactable;
    /// <summary>
    /// Drag, tap and pinch commands take screen pixels, so world targets are projected through the
    /// main camera first.
    /// </summary>
    static Vector2 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    void Load()
    {
        // The camera is placed after the load because the load replaces the scene and its camera.
        EngineHost.LoadScene("MainPosterScene");
        Camera.main.transform.position = new Vector3(0, 1, 0);
        Camera.main.transform.rotation = Quaternion.Euler(45, 0, 0);
        // A short wait lets the new scene start before a test asserts on it.
        Wait(0.1f);
    }

    static void Surface(Vector3 at, bool horizontal = true)
    {
        // The identifier comes from the position, so two surfaces at different points count as two
        // planes, while raising the same point twice reuses one identifier.
        UnityARSessionNativeInterface.RaiseAnchorAdded(new ARPlaneAnchor { identifier = "plane" + at, transform = Matrix4x4.TRS(at, Quaternion.identity, Vector3.one),
            alignment = horizontal ? ARPlaneAnchorAlignment.ARPlaneAnchorAlignmentHorizontal : ARPlaneAnchorAlignment.ARPlaneAnchorAlignmentVertical });
    }

    static void Image(string name, Vector3 at, bool added = true)
    {
        // Every image anchor is yawed 90°; the image test checks that this rotation reaches the
        // anchor object.
        ARImageAnchor anchor = new ARImageAnchor { identifier = name, referenceImageName = name, transform = Matrix4x4.TRS(at, Quaternion.Euler(0, 90, 0), Vector3.one) };
        if (added)
        {
            // A first detection is raised as added; later calls with added false raise updates,
            // which the anchor uses to follow the image.
            UnityARSessionNativeInterface.RaiseImageAnchorAdded(anchor);
        }
        else
        {
            UnityARSessionNativeInterface.RaiseImageAnchorUpdated(anchor);
        }
    }

    void Press(string path)
    {
        Do("press " + path);
        // Fails the test if the log holds the not-shown error for this path, so a press cannot
        // pass by silently missing a hidden control.
        Assert.DoesNotContain("error: " + path + " is not shown", log.ToString());
    }

    static void Key(KeyCode key) => Do("key " + key);

    /// <summary>
    /// Invariant formatting keeps decimal points as dots whatever the machine's culture, so the
    /// command parser gets the same text everywhere.
    /// </summary>
    static void Drag(Vector2 from, Vector2 to) => Do(FormattableString.Invariant($"drag {from.x} {from.y} {to.x} {to.y} 0.34"));

    static void Tap(Vector2 at) => Do(FormattableString.Invariant($"tap {at.x} {at.y}"));

    static void Pinch(Vector2 c, float from, float to, float degrees) => Do(FormattableString.Invariant($"pinch {c.x} {c.y} {from} {to} {degrees} 0.34"));

    /// <summary>
    /// Storing 100 under HasPlayedTutorial lets the Done press lead straight to Customizing;
    /// Place(false) leaves it unset so the tutorial runs.
    /// </summary>
    void Place(bool tutorialSeen = true)
    {
        if (tutorialSeen)
        {
            PlayerPrefs.SetInt("HasPlayedTutorial", 100);
        }
        Load();
        // At 3.8 s the app is still in Intro and by 5.3 s it is scanning, so 4.5 s plus the load's
        // 0.1 s gets past the intro before the plane arrives.
        Wait(4.5f);
        Surface(Floor);
        Wait(2f);
    }

    void EnterCustomizing(bool tutorialSeen = true)
    {
        Place(tutorialSeen);
        Press("PositioningPanel/DoneButton");
        // Enough time for the positioning panel to hide and the main panels to show.
        Wait(2.5f);
        Assert.Equal((int)GameStates.Customizing, App.currentStateIndex);
    }

    // Job tests, 15 to 22.

    [Fact]
    public void AppStatesRunFromIntroThroughTutorialToMain()
    {
        Load();
        Assert.Equal((int)GameStates.Intro, App.currentStateIndex);
        Assert.True(Shown("Canvas/IntroPanel"));
        // 3.8 s and then 5.3 s bracket the end of the intro from both sides.
        Wait(3.8f);
        Assert.Equal((int)GameStates.Intro, App.currentStateIndex);
        Wait(1.5f);
        Assert.Equal((int)GameStates.Scanning, App.currentStateIndex);
        Assert.True(Shown("Canvas/ScanningPanel") && Hidden("Canvas/IntroPanel"));
        // Near particles show only while scanning; they are switched off once a plane puts the app
        // into Positioning.
        Assert.True(Find("Particles/ParticlesNear").activeSelf);

        Surface(Floor);
        Wait(1.5f);
        Assert.Equal((int)GameStates.Positioning, App.currentStateIndex);
        Assert.True(Shown("Canvas/PositioningPanel"));
        Assert.False(Find("Particles/ParticlesNear").activeSelf);

        Press("PositioningPanel/DoneButton");
        Wait(1.5f);
        Assert.Equal((int)GameStates.Tutorial, App.currentStateIndex);
        Assert.True(Shown("TutorialPanel/Tutorial1") && Hidden("TutorialPanel/Tutorial2"));
        Press("Tutorial1/NextButton");
        Wait(1f);
        Assert.True(Shown("TutorialPanel/Tutorial2") && Hidden("TutorialPanel/Tutorial1"));
        Press("Tutorial2/DoneButton");
        Wait(1.5f);
        Assert.Equal((int)GameStates.Customizing, App.currentStateIndex);
        Assert.True(Shown("Canvas/SquaresPanel") && Hidden("Canvas/TutorialPanel"));
    }

    [Fact]
    public void PlaneAnchorPlacesTheMainObjectOnTheSurface()
    {
        Load();
        Wait(4.5f);
        Assert.False(Find("AR/MainObjectAnchor").activeSelf);
        Surface(new Vector3(0.5f, -0.2f, 2));
        Assert.True(Find("AR/MainObjectAnchor").activeSelf);
        Assert.Equal(new Vector3(0.5f, -0.2f, 2), MainObject.position);
        Assert.Same(MainObject.GetComponent<ARMainObject>(), UnityEngine.Object.FindObjectOfType<ObjectRegistryManager>().arMainObject);
        // A plane placement offers repositioning; the image-anchor test checks the opposite.
        Assert.True(Find("Canvas/SquaresPanel/RepositionButton").activeSelf);
    }

    [Fact]
    public void TouchDragsTwistsAndPinchesTheMainObject()
    {
        EnterCustomizing();
        // Floor is the object's placement, so the drag starts on it and ends over (0.3, 0, 1.2),
        // which the object should follow to within 1 cm.
        Drag(Screen(Floor), Screen(new Vector3(0.3f, 0, 1.2f)));
        Assert.True(Vector3.Distance(new Vector3(0.3f, 0, 1.2f), MainObject.position) < 0.01f, MainObject.position.ToString());

        // Spreading from 300 to 390 pixels gives 390 / 300 = 1.3, the expected scale; the 90°
        // twist shows up as a yaw of about 270° and leaves the pitch at 0.
        Pinch(Screen(MainObject.position), 300, 390, 90);
        Assert.InRange(MainObject.localScale.x, 1.29f, 1.31f);
        Assert.InRange(MainObject.eulerAngles.y, 269f, 271f);
        Assert.Equal(0, MainObject.eulerAngles.x, 2);
    }

    [Fact]
    public void InteractiveObjectsGrowInAndAnswerTapsProximityAndScreen()
    {
        Load();
        Wait(4.5f);
        Surface(Floor);
        Transform fish = Find("Content/Fish").transform;
        Wait(1f);
        // After 1 s the grow-in tween is part-way, between 0.3 and 0.7, and by 2.2 s it has
        // reached full size.
        Assert.InRange(fish.localScale.x, 0.3f, 0.7f);
        Wait(1.2f);
        Assert.Equal(Vector3.one, fish.localScale);

        // The default camera is far from the fish, so the tap takes the out-of-proximity path yet
        // still opens the info window and spawns the fish model.
        Tap(Screen(fish.position));
        Wait(1.5f);
        Assert.Contains("ON CLICK OUT OF PROXIMITY", log.ToString());
        Assert.Equal("Fish", Get<Text>("InfoWindow/Title").text);
        Assert.NotNull(Find("Content/Models/fish(Clone)"));

        // Two more taps leave the model list empty and the info window hidden.
        Tap(Screen(fish.position));
        Tap(Screen(fish.position));
        Wait(1f);
        Assert.Null(Find("Content/Models").transform.Cast<Transform>().FirstOrDefault());
        Assert.True(Hidden("Canvas/InfoWindow"));

        // A camera 0.1 m above and 0.2 m in front of the fish is close enough for its label to
        // show.
        Camera.main.transform.position = fish.position + new Vector3(0, 0.1f, -0.2f);
        Wait(0.1f);
        Assert.True(Find("Fish/Label").activeSelf);
        Camera.main.transform.position = new Vector3(0, 1, 0);
        // Pitching to -80° turns the camera up and away from the fish, so its label hides and the
        // out-of-screen log appears.
        Camera.main.transform.rotation = Quaternion.Euler(-80, 0, 0);
        Wait(0.1f);
        Assert.False(Find("Fish/Label").activeSelf);
        Assert.Contains("ON OUT SCREEN", log.ToString());
    }

    [Fact]
    public void InScreenNeedsTheObjectOnTheScreenAlongBothAxes()
    {
        Place();
        ARInteractiveObject fish = Get<ARInteractiveObject>("Content/Fish");
        // The camera sits 1 m behind the fish on z; a 60° yaw turns the fish out of view, and the
        // identity rotation faces it head on.
        Camera.main.transform.position = fish.transform.position + new Vector3(0, 0, -1);
        Camera.main.transform.rotation = Quaternion.Euler(0, 60, 0);
        Wait(0.1f);
        Assert.False(fish.isInScreen);
        Camera.main.transform.rotation = Quaternion.identity;
        Wait(0.1f);
        Assert.True(fish.isInScreen);
        // Moving the camera 1 m past the fish while still facing +z puts the fish behind it, which
        // must also read as not in screen.
        Camera.main.transform.position = fish.transform.position + new Vector3(0, 0, 1);
        Wait(0.1f);
        Assert.False(fish.isInScreen);
    }

    [Fact]
    public void PanelsShowLayerTitlesInfoAndLayerIntro()
    {
        EnterCustomizing();
        // Layer 0 opens with its title and an info window for its model; the next layer swaps
        // both.
        Assert.Equal("Fragmented river", Get<Text>("SquaresPanel/LayerTitle").text);
        Assert.True(Shown("Canvas/InfoWindow"));
        Assert.Equal("Dam", Get<Text>("InfoWindow/Title").text);
        Assert.StartsWith("Dams", Get<Text>("Viewport/Text").text);

        Press("SquaresPanel/NextLayerButton");
        Wait(1.2f);
        Assert.Equal("Free-flowing river", Get<Text>("SquaresPanel/LayerTitle").text);
        Assert.True(Shown("LayersPlane/Layer1") && Hidden("LayersPlane/Layer0"));
        Assert.Equal("Fish", Get<Text>("InfoWindow/Title").text);

        Press("Layer1Buttons/IntroButton");
        Wait(1f);
        Assert.StartsWith("Free-flowing rivers are full of life", Get<Text>("LayerIntro/Text").text);
        Assert.True(Shown("Canvas/InfoWindow"));
        // Closing the intro and then the window leaves the window hidden and turns the layer's
        // model toggle off.
        Press("InfoWindow/CloseIntroButton");
        Press("InfoWindow/CloseButton");
        Wait(0.6f);
        Assert.True(Hidden("Canvas/InfoWindow"));
        Assert.False(Get<Toggle>("LayersPlane/Layer1Buttons/ModelToggle").isOn);
    }

    [Fact]
    public void ModelsSwapWithScaleTweensFromKeypadAndClear()
    {
        EnterCustomizing();
        Transform parent = Find("Content/Models").transform;
        Assert.Equal("dam(Clone)", parent.GetChild(0).name);

        Key(KeyCode.Keypad2);
        // At 0.4 s the old model is part-way through its shrink; by 0.75 s only the new windmill
        // is left, still growing, and by 1.25 s it is at full size.
        Wait(0.4f);
        Assert.InRange(parent.GetChild(0).localScale.x, 0.01f, 0.99f);
        Wait(0.35f);
        Transform windmill = parent.Cast<Transform>().Single();
        Assert.Equal("windmill(Clone)", windmill.name);
        Assert.NotEqual(Vector3.one, windmill.localScale);
        Wait(0.5f);
        Assert.Equal(Vector3.one, windmill.localScale);

        Press("SquaresPanel/ClearButton");
        Wait(0.7f);
        Assert.Equal(0, parent.childCount);
        Assert.True(Hidden("Canvas/InfoWindow"));
    }

    [Fact]
    public void LayerTogglesShowLayersModelTogglesAndHiddenLayer()
    {
        EnterCustomizing();
        Assert.True(Shown("Canvas/LayersPlane") && Shown("LayersPlane/Layer0") && Shown("LayersPlane/Layer0Buttons"));
        Assert.True(Get<Toggle>("LayersPlane/Layer0Buttons/ModelToggle").isOn);

        Press("SquaresPanel/LayersButton");
        Wait(0.6f);
        // Choosing layer 2 shows its plane and buttons, turns its model toggle on and turns layer
        // 0's off.
        Press("LayersPanel/LayerToggle2");
        Wait(0.6f);
        Assert.True(Shown("LayersPlane/Layer2") && Shown("LayersPlane/Layer2Buttons") && Hidden("LayersPlane/Layer0"));
        Assert.True(Get<Toggle>("LayersPlane/Layer2Buttons/ModelToggle").isOn);
        Assert.False(Get<Toggle>("LayersPlane/Layer0Buttons/ModelToggle").isOn);

        Press("SquaresPanel/HiddenLayerToggle");
        Wait(0.6f);
        Assert.True(Shown("LayersPlane/HiddenLayer"));
        Press("SquaresPanel/LayersButton");
        Wait(0.6f);
        // Clearing the layers hides every layer, including the hidden one, returns to the squares
        // panel and leaves no current layer, -1.
        Press("LayersPanel/ClearLayersButton");
        Wait(0.6f);
        Assert.True(Hidden("LayersPlane/HiddenLayer") && Hidden("LayersPlane/Layer2") && Shown("Canvas/SquaresPanel") && Hidden("Canvas/LayersPanel"));
        Assert.Equal(-1, UnityEngine.Object.FindObjectOfType<LayersManager>().currentLayerIndex);
    }

    [Fact]
    public void InfoWindowClosesOnlyWhenTheLastModelToggleGoesOff()
    {
        EnterCustomizing();
        LayersManager layers = UnityEngine.Object.FindObjectOfType<LayersManager>();
        // On layer 1 one model toggle is on; turning it off makes all toggles off, and only then
        // does the info window close.
        Press("SquaresPanel/NextLayerButton");
        Wait(1.2f);
        Assert.False(layers.AreAllTogglesOff());
        Assert.True(Shown("Canvas/InfoWindow"));
        Press("Layer1Buttons/ModelToggle");
        Wait(0.6f);
        Assert.True(layers.AreAllTogglesOff());
        Assert.True(Hidden("Canvas/InfoWindow"));
    }

    [Fact]
    public void MainObjectGrowsShowsItsIndicatorWhilePositioningAndShrinksAway()
    {
        PlayerPrefs.SetInt("HasPlayedTutorial", 100);
        Load();
        Wait(4.5f);
        Surface(Floor);
        // Right after placement the main object starts at zero scale with its floor indicator
        // showing, and reaches full size within 0.9 s.
        Assert.Equal(Vector3.zero, MainObject.localScale);
        Assert.True(Find("MainObject/FloorIndicator").activeSelf);
        Wait(0.9f);
        Assert.Equal(Vector3.one, MainObject.localScale);

        Wait(1.1f);
        Press("PositioningPanel/DoneButton");
        Wait(2.5f);
        Assert.False(Find("MainObject/FloorIndicator").activeSelf);
        Assert.True(MainObject.GetComponent<ARMainObject>().isDonePositioning);
        Press("SquaresPanel/HideObjectButton");
        Wait(0.65f);
        // At 0.65 s the hide tween is part-way; by 0.95 s the object is inactive and the registry
        // no longer holds it.
        Assert.InRange(MainObject.localScale.x, 0.01f, 0.99f);
        Wait(0.3f);
        Assert.False(MainObject.gameObject.activeSelf);
        Assert.Null(UnityEngine.Object.FindObjectOfType<ObjectRegistryManager>().arMainObject);
    }

    [Fact]
    public void MainObjectEnabledAgainDuringItsShrinkStaysAndGrows()
    {
        // Builds a bare main object by hand with only a registry beside it, outside the poster
        // scene.
        Add<ObjectRegistryManager>("Registry");
        GameObject main = new GameObject("MainObject");
        main.SetActive(false);
        // The private isImage field is set by reflection before activation, so the object starts
        // as it would under an image anchor.
        typeof(ARMainObject).GetField("isImage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main.AddComponent<ARMainObject>(), true);
        main.SetActive(true);
        Wait(1f);
        main.GetComponent<ARMainObject>().Disappear();
        Wait(0.3f);
        // Switching the object off and on again mid-shrink must cancel the shrink: a second later
        // it is active and back at full size.
        main.SetActive(false);
        main.SetActive(true);
        Wait(1f);
        Assert.True(main.activeSelf);
        Assert.Equal(Vector3.one, main.transform.localScale);
    }

    // InputManager: the drag only in the main state and clamped around the placement; the pinch scale clamped.

    [Fact]
    public void DragMovesOnlyInTheMainStateAndIsClampedAroundThePlacement()
    {
        Place();
        // Still in Positioning, the drag must leave the object where the plane put it.
        Drag(Screen(Floor), Screen(new Vector3(0.3f, 0, 1.2f)));
        Assert.Equal(Floor, MainObject.position);

        Press("PositioningPanel/DoneButton");
        Wait(2.5f);
        // Dragging toward (8, 0, 20) from the placement at (0, 0, 1) is held to 5 m on each axis:
        // x 8 becomes 5 and z 20 becomes 1 + 5 = 6.
        Drag(Screen(Floor), Screen(new Vector3(8, 0, 20)));
        Assert.True(Vector3.Distance(new Vector3(5, 0, 6), MainObject.position) < 0.01f, MainObject.position.ToString());
    }

    [Fact]
    public void PinchScaleStaysBetweenItsLimits()
    {
        EnterCustomizing();
        // A fivefold spread would pass the upper limit, so the scale stops at 1.5; shrinking to a
        // tenth would then give 0.15, held at the lower limit 0.8.
        Pinch(Screen(Floor), 200, 1000, 0);
        Assert.Equal(Vector3.one * 1.5f, MainObject.localScale);
        Pinch(Screen(Floor), 1000, 100, 0);
        Assert.Equal(Vector3.one * 0.8f, MainObject.localScale);
    }

    // LayersManager: modelToShow picks each layer's model toggle; GoToLayer keeps the layers panel open once.

    [Fact]
    public void ModelToShowPicksTheLayersModelToggle()
    {
        Load();
        // The private modelToShow array is replaced before the plane appears, so its first entry,
        // 2, chooses which model toggle layer 0 starts with.
        typeof(LayersManager).GetField("modelToShow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(UnityEngine.Object.FindObjectOfType<LayersManager>(), new[] { 2, 0, 1 });
        Wait(4.5f);
        Surface(Floor);
        Wait(1.5f);
        Assert.True(Get<Toggle>("LayersPlane/Layer2Buttons/ModelToggle").isOn);
        Assert.False(Get<Toggle>("LayersPlane/Layer0Buttons/ModelToggle").isOn);
        Assert.Equal("windmill(Clone)", Find("Content/Models").transform.GetChild(0).name);
        Assert.Equal("Wind turbine", Get<Text>("InfoWindow/Title").text);
    }

    [Fact]
    public void GoToLayerKeepsTheLayersPanelOpenButChoosingALayerClosesIt()
    {
        EnterCustomizing();
        Press("SquaresPanel/LayersButton");
        Wait(0.6f);
        Assert.True(Shown("Canvas/LayersPanel") && Hidden("Canvas/SquaresPanel"));
        // A layer change made with the layers panel open switches the layer toggle but keeps the
        // panel up; only pressing a layer toggle closes it.
        UI.NextLayerButton();
        Wait(0.6f);
        Assert.True(Get<Toggle>("LayersPanel/LayerToggle1").isOn);
        Assert.True(Shown("Canvas/LayersPanel") && Hidden("Canvas/SquaresPanel"));

        Press("LayersPanel/LayerToggle2");
        Wait(0.6f);
        Assert.True(Hidden("Canvas/LayersPanel") && Shown("Canvas/SquaresPanel"));
    }

    // UIManager: the layer buttons wrap around and wait for a change to end; a newer panel request replaces a waiting one.

    [Fact]
    public void LayerButtonsWrapAroundAndIgnorePressesDuringAChange()
    {
        EnterCustomizing();
        LayersManager layers = UnityEngine.Object.FindObjectOfType<LayersManager>();
        // Previous from layer 0 wraps to layer 2 at once, without a wait.
        Press("SquaresPanel/PreviousLayerButton");
        Assert.Equal(2, layers.currentLayerIndex);
        Assert.Equal("Reconnected river", Get<Text>("SquaresPanel/LayerTitle").text);
        // This press falls inside the change still running from the previous press, so after 1 s
        // the index has not moved; after 1.2 s the next press wraps 2 to 0.
        Press("SquaresPanel/NextLayerButton");
        Wait(1f);
        Assert.Equal(2, layers.currentLayerIndex);
        Wait(0.2f);
        Press("SquaresPanel/NextLayerButton");
        Assert.Equal(0, layers.currentLayerIndex);
    }

    [Fact]
    public void NewerPanelRequestReplacesTheWaitingOne()
    {
        Load();
        // Three requests in a row: each newer one replaces the one still waiting.
        UI.GoToPanel(1);
        UI.GoToPanel(2);
        UI.GoToPanel(3);
        float most = 0;
        for (int i = 0; i < 75; i++)
        {
            EngineHost.Step(Dt);
            // Tracks PositioningPanel's highest alpha over the steps; staying 0 shows that its
            // replaced request never began to fade in.
            most = Math.Max(most, Get<CanvasGroup>("Canvas/PositioningPanel").alpha);
        }
        Assert.Equal(0, most);
        Assert.True(Shown("Canvas/TutorialPanel") && Hidden("Canvas/IntroPanel"));
    }

    [Fact]
    public void PanelAskedForDuringAShowHidesTheShownOne()
    {
        Load();
        // The plane arrives 4.8 s after the load, while the scanning panel is still showing, and
        // the positioning request must still end with only that panel shown.
        Wait(4.7f);
        Surface(Floor);
        Wait(2f);
        Assert.True(Shown("Canvas/PositioningPanel") && Hidden("Canvas/ScanningPanel"));
    }

    // The anchors: only the poster image, only the first detection, only horizontal planes.

    [Fact]
    public void ImageAnchorIgnoresOtherImagesThenPlacesFollowsAndHidesReposition()
    {
        Load();
        Wait(4.5f);
        Transform anchor = Find("AR/MainObjectImageAnchor").transform;
        // An image other than the poster is ignored: the image anchor stays off and the app keeps
        // scanning.
        Image("OtherPoster", new Vector3(1, 0, 1));
        Assert.False(anchor.gameObject.activeSelf);
        Assert.Equal((int)GameStates.Scanning, App.currentStateIndex);

        Image(PosterScene.PosterImage, new Vector3(0, 0.2f, 1.5f));
        Assert.True(anchor.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0.2f, 1.5f), anchor.position);
        Assert.Equal(90, anchor.eulerAngles.y, 3);
        Assert.Equal((int)GameStates.Positioning, App.currentStateIndex);
        // An image placement hides the reposition button, its separator and the scale button.
        Assert.False(Find("SquaresPanel/RepositionButton").activeSelf || Find("SquaresPanel/RepositionSeparator").activeSelf || Find("SquaresPanel/ScaleButton").activeSelf);

        // An update for the poster moves the anchor; an update for another image is ignored.
        Image(PosterScene.PosterImage, new Vector3(0.1f, 0.2f, 1.4f), false);
        Image("OtherPoster", new Vector3(1, 0, 1), false);
        Assert.Equal(new Vector3(0.1f, 0.2f, 1.4f), anchor.position);
        // A plane after an image placement does not activate the plane anchor.
        Surface(Floor);
        Assert.False(Find("AR/MainObjectAnchor").activeSelf);
        Wait(1.5f);
        Assert.Equal("dam(Clone)", anchor.Find("MainObject/Models").GetChild(0).name);
        // A pinch on an image-anchored object leaves its scale at one.
        Pinch(Screen(anchor.position), 200, 400, 45);
        Assert.Equal(Vector3.one, anchor.Find("MainObject").localScale);
    }

    [Fact]
    public void PlaneAnchorTakesOnlyTheFirstHorizontalPlaneAndNoImageAfter()
    {
        Load();
        Wait(4.5f);
        // A vertical plane is ignored; the first horizontal one places the object and a second one
        // does not move it.
        Surface(new Vector3(0, 1, 3), false);
        Assert.False(Find("AR/MainObjectAnchor").activeSelf);
        Surface(Floor);
        Surface(new Vector3(1, 0, 2));
        // Once a plane has placed the object, the poster image no longer activates its anchor.
        Image(PosterScene.PosterImage, new Vector3(0, 0.2f, 1.5f));
        Assert.Equal(Floor, MainObject.position);
        Assert.False(Find("AR/MainObjectImageAnchor").activeSelf);
        Assert.True(Find("SquaresPanel/RepositionButton").activeSelf);
    }

    // AppManager's states: the tutorial once per install, F finishing a scan only after a detection, repositioning back to main.

    [Fact]
    public void TutorialIsShownOncePerInstall()
    {
        Place(false);
        Press("PositioningPanel/DoneButton");
        Wait(1.5f);
        Assert.Equal((int)GameStates.Tutorial, App.currentStateIndex);
        // Finishing the tutorial stores 100, so the next session skips it and reaches Customizing
        // with the tutorial panels hidden.
        Assert.Equal(100, PlayerPrefs.GetInt("HasPlayedTutorial"));

        EnterCustomizing(false);
        Assert.True(Hidden("Canvas/TutorialPanel") && Hidden("TutorialPanel/Tutorial1"));
    }

    [Fact]
    public void FKeyFinishesScanningOnlyOnceSomethingWasDetected()
    {
        Load();
        Wait(4.5f);
        // Before anything is detected the F key leaves the app scanning.
        Key(KeyCode.F);
        Assert.Equal((int)GameStates.Scanning, App.currentStateIndex);

        Load();
        // The plane arrives straight after the reload; the app stays scanning after the wait too,
        // and F then moves it to Positioning because a detection has happened.
        Surface(Floor);
        Assert.Equal((int)GameStates.Scanning, App.currentStateIndex);
        Wait(4.5f);
        Assert.Equal((int)GameStates.Scanning, App.currentStateIndex);
        Key(KeyCode.F);
        Assert.Equal((int)GameStates.Positioning, App.currentStateIndex);
    }

    [Fact]
    public void RepositioningHidesTheLayersAndReturnsToMain()
    {
        EnterCustomizing();
        // Clearing the stored preferences shows that repositioning returns to Customizing without
        // replaying the tutorial.
        PlayerPrefs.DeleteAll();
        Press("SquaresPanel/RepositionButton");
        Wait(1.5f);
        Assert.Equal((int)GameStates.Positioning, App.currentStateIndex);
        Assert.True(Find("MainObject/FloorIndicator").activeSelf);
        Assert.True(Hidden("Canvas/LayersPlane"));
        // While repositioning the layers plane is hidden and layer 0's model toggle is off; Done
        // shows the layers again.
        Assert.False(Get<Toggle>("LayersPlane/Layer0Buttons/ModelToggle").isOn);

        Press("PositioningPanel/DoneButton");
        Wait(1.5f);
        Assert.Equal((int)GameStates.Customizing, App.currentStateIndex);
        Assert.False(Find("MainObject/FloorIndicator").activeSelf);
        Assert.True(Shown("Canvas/LayersPlane"));
    }

    [Fact]
    public void RepositioningAfterTheObjectIsHiddenReturnsToMain()
    {
        EnterCustomizing();
        // The main object is hidden first, so repositioning finds no object: the app logs an error
        // and still returns to Customizing.
        Press("SquaresPanel/HideObjectButton");
        Wait(1f);
        Press("SquaresPanel/RepositionButton");
        Wait(1.5f);
        Assert.True(Shown("Canvas/PositioningPanel"));
        Press("PositioningPanel/DoneButton");
        Wait(1.5f);
        Assert.Equal((int)GameStates.Customizing, App.currentStateIndex);
        Assert.Contains("Error: Could not find AR Main object", log.ToString());
    }

    // The menu for the platform, its links and the way back; the real-size and animation toggles.

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, "XMenu")]
    [InlineData(RuntimePlatform.Android, "SmallMenu")]
    [InlineData(RuntimePlatform.OSXEditor, "LargeMenu")]
    public void MenuIsTheOneForThePlatform(RuntimePlatform platform, string menu)
    {
        EngineHost.SetPlatform(platform);
        EnterCustomizing();
        Press("SquaresPanel/MenuButton");
        // Exactly one of the three menus must be active, and it must be the one listed for the
        // platform.
        Assert.Equal(new[] { menu }, new[] { "LargeMenu", "SmallMenu", "XMenu" }.Where(m => Find("Canvas/" + m).activeSelf));
    }

    [Fact]
    public void MenuOpensWebsitesClosesAndGoesBackToTheStory()
    {
        EnterCustomizing();
        Press("SquaresPanel/MenuButton");
        Press("XMenu/PrivacyButton");
        Assert.Contains("OpenURL: https://www.conservation-org.example/pages/privacy-policy", log.ToString());
        Press("XMenu/CloseButton");
        Assert.False(Find("Canvas/XMenu").activeSelf);
        Press("SquaresPanel/MenuButton");
        // The back button loads another scene; after the frame ends, the scene switch has
        // destroyed the root objects not kept on load, so Managers is gone and LaunchManager
        // exists.
        Press("XMenu/BackButton");
        Wait(0.1f);
        Assert.NotNull(Find("LaunchManager"));
        Assert.Null(Find("Managers"));
    }

    [Fact]
    public void RealSizeAndAnimationTogglesScaleTheContentAndHideTheAnimations()
    {
        EnterCustomizing();
        Transform content = Find("MainObject/Content").transform;
        // Content starts at half size; the scale button toggles it between full size and half
        // size.
        Assert.Equal(Vector3.one * 0.5f, content.localScale);
        Press("SquaresPanel/ScaleButton");
        Wait(0.6f);
        Assert.Equal(Vector3.one, content.localScale);
        Press("SquaresPanel/ScaleButton");
        Wait(0.6f);
        Assert.Equal(Vector3.one * 0.5f, content.localScale);

        // The animation toggle switches the animations object off and on at once, with no wait.
        Press("SquaresPanel/AnimationToggle");
        Assert.False(Find("Content/Animations").activeSelf);
        Press("SquaresPanel/AnimationToggle");
        Assert.True(Find("Content/Animations").activeSelf);
    }
}
