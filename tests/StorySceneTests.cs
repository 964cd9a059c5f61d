/*
 * Walks the story scene from launch to the story's steps, one block per stage: launch on each
 * platform, localization, the loading wait, the info screens, surface detection, positioning, the
 * tutorial with steps 1 to 4, and the appearing UI elements. Most tests start with Launch,
 * ReachPositioning or ReachStory, then drive input through Do command strings. They check screens
 * by their active state and texts by scene path. The waits carry the flow's timing: about 28 s of
 * loading, 12 s and 4 s surface hints, 2 s editor info screens, and the positioning hints.
 * NoErrors fails on any "error:" text in the log.
 */
using System.IO;
using System.Linq;
using CALLAVEL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1 to 7: the story scene from its launch through localization, loading, info screens,
/// surface detection and positioning to the story's steps.
/// </summary>
public class StorySceneTests : EngineTest
{
    /// <summary>
    /// Also the text that a label keyed "loading_text" receives in
    /// MissingTablesAndKeysGiveTheirMessages.
    /// </summary>
    const string EnglishLoading = "Put on your headphones and follow a river from the mountains to the sea.";

    void NoErrors() => Assert.DoesNotContain("error:", log.ToString());

    /// <summary>
    /// Looked up again on each use, so it always follows the StoryLayer currently in the scene.
    /// </summary>
    static StoryLayerScript Story => Find("StoryLayer").GetComponent<StoryLayerScript>();

    /// <summary>
    /// Sets the platform before the scene loads, then waits a second before any check runs.
    /// </summary>
    static void Launch(RuntimePlatform platform)
    {
        EngineHost.SetPlatform(platform);
        EngineHost.LoadScene("Welcome");
        Wait(1);
    }

    /// <summary>
    /// Only the camera command's first value varies. The tap at 562 1218 is the same point used
    /// throughout, and the given seconds are waited afterwards.
    /// </summary>
    static void LookAndTap(int x, float seconds)
    {
        Do("camera " + x + " 15 -20 0 0", "wait 0.5", "tap 562 1218", "wait " + seconds);
    }

    // Job 1: launch.
    [Fact]
    public void AndroidLaunchUsesThePhoneLayerThinsTreesAndScalesButtons()
    {
        Launch(RuntimePlatform.Android);
        Assert.True(Active("UIGlobalLayer_iPhone"));
        Assert.False(Find("UIGlobalLayer_iPhoneX").activeSelf);
        // On Android, Birds and the editor camera are off, AR Root is on and the far clip is 800.
        // For each vegetation tag, exactly 3 of the 4 objects numbered 0 to 3 are inactive.
        Assert.False(Find("Birds").activeSelf);
        Assert.True(Active("AR Root"));
        Assert.False(Find("EditorCamera").activeSelf);
        Assert.Equal(800f, Find("Main Camera").GetComponent<Camera>().farClipPlane);
        foreach (string tag in new[] { "Tree", "Aveto", "Palm" })
        {
            Assert.Equal(3, Enumerable.Range(0, 4).Count(i => !Find("Vegetation/" + tag + i).activeSelf));
        }
        Assert.Equal(EnglishLoading, Text("LoadingLayer/Text"));
        Do("press LoadingLayer/ButtonGetIt", "surface 0 0 0", "wait 3", "press PositioningLayer/ButtonOk", "wait 1");
        LookAndTap(-44, 0.5f);
        // The scale is compared to three decimal places, and the button must sit at (0, 285, 0).
        Assert.Equal(1.9f, Find("Steps/ButtonGetIt").transform.localScale.x, 3);
        Assert.Equal(new Vector3(0f, 285f, 0f), Find("Steps/ButtonGetIt").GetComponent<RectTransform>().anchoredPosition3D);
        NoErrors();
    }

    // Launch in the editor: the editor camera instead of AR, surface and positioning advance by themselves.
    [Fact]
    public void EditorLaunchUsesTheEditorCameraAndPlacesTheModelByItself()
    {
        Launch(RuntimePlatform.OSXEditor);
        Assert.False(Find("AR Root").activeSelf);
        Assert.True(Active("EditorCamera"));
        Assert.True(Active("UIGlobalLayer_iPhoneX"));
        // In the editor, "Get it" reaches positioning within 2.5 s with no surface command, and
        // positioning ends on its own within 5.5 s more.
        Do("press LoadingLayer/ButtonGetIt", "wait 2.5");
        Assert.True(Active("PositioningLayer"));
        Wait(5.5f);
        Assert.True(Active("Steps/Tutorial/FirstScreen"));
        NoErrors();
    }

    // Job 2: localization.
    [Fact]
    public void FrenchDeviceGetsTheFrenchTable()
    {
        EngineHost.SetLanguage(SystemLanguage.French);
        Launch(RuntimePlatform.IPhonePlayer);
        Assert.Equal("Mettez votre casque et suivez une rivière des montagnes jusqu'à la mer.", Text("LoadingLayer/Text"));
    }

    // The language map: each system language to its table, any other to English.
    [Fact]
    public void EachLanguageLoadsItsTable()
    {
        // Catalan maps to the Spanish table, Unknown to English and plain Chinese to the
        // simplified table. Each extension becomes part of the file name, and the start of
        // loading_text shows which table loaded.
        LocalizationManager manager = Add<LocalizationManager>("LocalizationManager");
        var cases = new[]
        {
            (SystemLanguage.English, "en", "Put on"), (SystemLanguage.Unknown, "en", "Put on"),
            (SystemLanguage.Spanish, "es", "Ponte"), (SystemLanguage.Catalan, "es", "Ponte"),
            (SystemLanguage.French, "fr", "Mettez"), (SystemLanguage.Chinese, "zh_CN", "戴上耳机"),
            (SystemLanguage.ChineseSimplified, "zh_CN", "戴上耳机"), (SystemLanguage.ChineseTraditional, "zh_TW", "戴上耳機"),
        };
        foreach (var (language, extension, start) in cases)
        {
            EngineHost.SetLanguage(language);
            Assert.Equal(extension, manager.GetSystemLanguageExtension());
            manager.LoadLocalizedText("localizedText_" + extension + ".json");
            Assert.StartsWith(start, manager.GetLocalizedValue("loading_text"));
        }
    }

    // Missing table, missing or empty key, repeated key.
    [Fact]
    public void MissingTablesAndKeysGiveTheirMessages()
    {
        LocalizationManager manager = Add<LocalizationManager>("LocalizationManager");
        Text text = Add<Text>("Label");
        text.gameObject.AddComponent<LocalizedText>().key = "loading_text";
        Wait(0.1f);
        Assert.Equal(EnglishLoading, text.text);

        // A table file that does not exist still leaves the manager ready, and existing labels
        // switch to the not-found message.
        manager.LoadLocalizedText("localizedText_xx.json");
        Assert.True(manager.IsReady);
        Assert.Equal("Localized text not found", text.text);

        manager.LoadLocalizedText("localizedText_en.json");
        // An unknown key and an empty key give different messages.
        Assert.Equal("Localized text not found", manager.GetLocalizedValue("no_such_key"));
        Assert.Equal("No localization key found", manager.GetLocalizedValue(""));

        // A table with the key "k" given twice is written into streaming assets; the first value
        // wins. The finally block removes the file even when an assert fails.
        string file = Path.Combine(Application.streamingAssetsPath, "localizedText_test.json");
        try
        {
            File.WriteAllText(file, "{\"items\":[{\"key\":\"k\",\"value\":\"first\"},{\"key\":\"k\",\"value\":\"second\"}]}");
            manager.LoadLocalizedText("localizedText_test.json");
            Assert.Equal("first", manager.GetLocalizedValue("k"));
        }
        finally
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// Builds three labels keyed "about_text" at size 20 with best fit on. They differ only in
    /// ChineseTextBehaviour (Sized) and disableBestFit (NoBestFit). A logo pairs its Locales and
    /// Images arrays by index. The tuple is built before the wait, so every component is in place
    /// while it runs.
    /// </summary>
    static (Text sized, Text noBestFit, Text plain, Image logo) LocalizedObjects(SystemLanguage language)
    {
        EngineHost.SetLanguage(language);
        Add<LocalizationManager>("LocalizationManager");
        Text Label(string name, bool disableBestFit)
        {
            Text text = Add<Text>(name);
            text.fontSize = 20;
            text.resizeTextForBestFit = true;
            LocalizedText localized = text.gameObject.AddComponent<LocalizedText>();
            localized.key = "about_text";
            localized.disableBestFit = disableBestFit;
            return text;
        }
        Text sized = Label("Sized", false);
        sized.gameObject.AddComponent<ChineseTextBehaviour>();
        LocalizedImage logo = Add<Image>("Logo").gameObject.AddComponent<LocalizedImage>();
        logo.Locales = new[] { SystemLanguage.English, SystemLanguage.ChineseTraditional };
        logo.Images = new[] { new Sprite { name = "en" }, new Sprite { name = "zh_TW" } };
        var result = (sized, Label("NoBestFit", true), Label("Plain", false), logo.GetComponent<Image>());
        Wait(0.1f);
        return result;
    }

    // Chinese sizing and best fit, the localized logo and its fallback to the first.
    [Fact]
    public void ChineseTextsGrowWithoutBestFitAndOtherLanguagesKeepTheirSize()
    {
        var zh = LocalizedObjects(SystemLanguage.ChineseTraditional);
        // Under Traditional Chinese, Sized grows from 20 to 28 with max 40 and best fit off.
        // NoBestFit keeps 20 but loses best fit, Plain keeps best fit, and the logo takes the
        // second sprite, zh_TW.
        Assert.Equal((28, 40, false), (zh.sized.fontSize, zh.sized.resizeTextMaxSize, zh.sized.resizeTextForBestFit));
        Assert.Equal((20, false), (zh.noBestFit.fontSize, zh.noBestFit.resizeTextForBestFit));
        Assert.True(zh.plain.resizeTextForBestFit);
        Assert.Equal("zh_TW", zh.logo.sprite.name);

        EngineHost.Reset();
        // Under Unknown nothing grows and disableBestFit changes nothing. The logo falls back to
        // the first sprite, since Unknown is not in Locales.
        var other = LocalizedObjects(SystemLanguage.Unknown);
        Assert.Equal((20, true), (other.sized.fontSize, other.sized.resizeTextForBestFit));
        Assert.True(other.noBestFit.resizeTextForBestFit);
        Assert.Equal("en", other.logo.sprite.name);
    }

    // Job 3: loading.
    [Fact]
    public void LoadingPlaysTheIntroThenStartsSurfaceDetection()
    {
        Launch(RuntimePlatform.IPhonePlayer);
        AudioSource voice = Find("VoiceOverManager").GetComponent<AudioSource>();
        Assert.True(voice.isPlaying);
        Assert.Equal("VoiceOverIntro", voice.clip.name);
        // The loading layer is still up at 27 s; by 28 s surface detection and the first music
        // clip have replaced it.
        Wait(27);
        Assert.True(Active("LoadingLayer"));
        Wait(1);
        Assert.False(Active("LoadingLayer"));
        Assert.True(Active("LookingForSurfaceLayer"));
        Assert.Equal("GreatPlainsPart1", Find("MusicManager").GetComponent<AudioSource>().clip.name);
    }

    // "Get it" skips the wait, and the loading wait then no longer takes the app back.
    [Fact]
    public void GetItSkipsTheLoadingWaitForGood()
    {
        // Thirty seconds is longer than the loading wait, so if that timer still ran it would
        // bring LookingForSurfaceLayer back here.
        ReachPositioning();
        Wait(30);
        Assert.True(Active("PositioningLayer"));
        Assert.False(Active("LookingForSurfaceLayer"));
    }

    // Job 4: info screens, and back in game the story carries on; the surface hints start again from the first.
    [Fact]
    public void InfoScreensLeadOneToTheNextAndBackToTheStory()
    {
        // The tutorial flag makes this a returning user, so confirming the position leads straight
        // to Step1.
        PlayerPrefs.SetInt("has_completed_tutorial", 1);
        Launch(RuntimePlatform.IPhonePlayer);
        Do("press LoadingLayer/ButtonGetIt", "wait 13.5", "surface 0 0 0", "wait 3", "press PositioningLayer/ButtonOk", "wait 1");
        Do("press HamburguerLayer/ButtonMenu", "press MenuLayer/ButtonAbout");
        // On the device, each info screen is still showing after 3 s and leaves only on
        // ButtonReady.
        foreach (string layer in new[] { "AboutLayer", "CameraLayer", "SurfaceLayer", "DistanceLayer", "MovingLayer" })
        {
            Assert.True(Active(layer));
            Do("wait 3");
            Assert.True(Active(layer));
            Do("press " + layer + "/ButtonReady");
            Assert.False(Active(layer));
        }
        Assert.True(Active("LookingForSurfaceLayer"));
        Do("wait 1");
        // Back in detection only Hint1 shows, so the hints start again from the first.
        Assert.Equal(new[] { "Hint1" }, new[] { "Hint1", "Hint2", "Hint3" }.Where(h => Active("LookingForSurfaceLayer/" + h)));
        Do("surface 1 0 0", "wait 3", "press PositioningLayer/ButtonOk");
        Assert.Equal(StoryStep.Step1, Story.CurrentStoryStepEnum);
        Assert.True(Active("Steps/Step1/FirstScreen"));
        NoErrors();
    }

    // The editor's info screens advance after 2 s, except About.
    [Fact]
    public void EditorInfoScreensAdvanceByThemselvesExceptAbout()
    {
        PlayerPrefs.SetInt("has_completed_tutorial", 1);
        Launch(RuntimePlatform.OSXEditor);
        // In the editor, About is still showing after 5 s; after Ready, each later screen,
        // LookingForSurfaceLayer included, moves on within 2.1 s.
        Do("press LoadingLayer/ButtonGetIt", "wait 8", "press HamburguerLayer/ButtonMenu", "press MenuLayer/ButtonAbout", "wait 5");
        Assert.True(Active("AboutLayer"));
        Do("press AboutLayer/ButtonReady");
        foreach (string layer in new[] { "CameraLayer", "SurfaceLayer", "DistanceLayer", "MovingLayer", "LookingForSurfaceLayer" })
        {
            Assert.True(Active(layer));
            Wait(2.1f);
        }
        Assert.True(Active("PositioningLayer"));
        NoErrors();
    }

    // Job 5: surface detection.
    [Fact]
    public void AFoundSurfaceLeadsToPositioning()
    {
        Launch(RuntimePlatform.IPhonePlayer);
        Do("press LoadingLayer/ButtonGetIt", "wait 1");
        Assert.True(Active("LookingForSurfaceLayer/Hint1"));
        // A surface found during detection switches to positioning at once and shows its single
        // plane; the OK button appears within 3 s.
        Do("surface 0 -0.2 0.5");
        Assert.True(Active("PositioningLayer"));
        Assert.False(Active("LookingForSurfaceLayer"));
        Assert.True(Planes.Single().activeSelf);
        Do("wait 3");
        Assert.True(Active("PositioningLayer/ButtonOk"));
    }

    // Hints: the first shows 12 s, the others 4 s, half a second apart, then round again.
    [Fact]
    public void SurfaceHintsCycle()
    {
        Launch(RuntimePlatform.IPhonePlayer);
        Do("press LoadingLayer/ButtonGetIt");
        // Each Wait covers only the difference from the previous sample, so total elapsed time
        // equals at[i]. Single fails if zero or two hints show, so samples must avoid the
        // half-second gaps.
        string[] expected = { "Hint1", "Hint1", "Hint2", "Hint3", "Hint1" };
        float[] at = { 0.8f, 12f, 13.5f, 18f, 22.5f };
        float now = 0;
        for (int i = 0; i < at.Length; i++)
        {
            Wait(at[i] - now);
            now = at[i];
            Assert.Equal(expected[i], new[] { "Hint1", "Hint2", "Hint3" }.Single(h => Active("LookingForSurfaceLayer/" + h)));
        }
    }

    /// <summary>
    /// Children of AR Root whose names start with "ARPlane".
    /// </summary>
    static GameObject[] Planes => Find("AR Root").transform.Cast<Transform>().Where(t => t.name.StartsWith("ARPlane")).Select(t => t.gameObject).ToArray();

    // Planes show only while detecting or positioning; only a surface found while detecting changes the screen.
    [Fact]
    public void SurfacesOutsideDetectionChangeNoScreen()
    {
        Launch(RuntimePlatform.IPhonePlayer);
        // A surface during loading adds a hidden plane and keeps the loading screen; pressing Get
        // it then shows that plane.
        Do("surface 0 0 0");
        Assert.True(Active("LoadingLayer"));
        Assert.False(Planes.Single().activeSelf);
        Do("press LoadingLayer/ButtonGetIt");
        Assert.True(Planes.Single().activeSelf);
        Assert.True(Active("LookingForSurfaceLayer"));
        // After confirming, a further surface changes no screen, and every plane is hidden.
        Do("surface 2 0 0", "wait 3", "press PositioningLayer/ButtonOk", "surface 4 0 0");
        Assert.True(Active("StoryLayer"));
        Assert.False(Active("PositioningLayer"));
        Assert.All(Planes, p => Assert.False(p.activeSelf));
    }

    // Job 6: positioning.
    [Fact]
    public void PositioningPlacesDragsTurnsAndConfirms()
    {
        ReachPositioning();
        Assert.True(Active("PositioningLayer/ButtonOk"));
        Assert.True(Active("MainObject"));
        Transform root = Find("AR Root").transform;
        Vector3 position = root.position;
        // The drag from (562, 1000) to (700, 1300) must lower both x and z of the root.
        Do("drag 562 1000 700 1300 1");
        Assert.True(root.position.x < position.x && root.position.z < position.z);
        // Held on past the horizon, where the ray misses both planes, the model stays put.
        EngineHost.SetMouse(new Vector2(562, 1000), true);
        Wait(0.1f);
        EngineHost.SetMouse(new Vector2(562, 2430), true);
        Wait(0.1f);
        position = root.position;
        Wait(0.3f);
        EngineHost.SetMouse(new Vector2(562, 2430), false);
        Assert.Equal(position, root.position);
        // The resulting yaw is checked against 330 ± 2 degrees.
        Do("pinch 562 1218 300 500 30 1");
        Assert.InRange(root.eulerAngles.y, 328f, 332f);
        Do("press PositioningLayer/ButtonOk", "wait 1");
        Assert.False(Active("PositioningLayer"));
        Assert.True(Active("Steps/Tutorial/FirstScreen"));
        NoErrors();
    }

    // The pinch scale stays within 100 to 200.
    [Fact]
    public void PinchScaleStaysWithinItsBounds()
    {
        ReachPositioning();
        Transform root = Find("AR Root").transform;
        // Pinches in both directions clamp the scale to exactly 200, then exactly 100.
        Do("pinch 562 1218 800 100 0 1");
        Assert.Equal(200f, root.localScale.x);
        Do("pinch 562 1218 100 900 0 1");
        Assert.Equal(100f, root.localScale.x);
    }

    // The move hint at 2 s unless dragged; the pinch hint 4 s after it goes, unless pinched.
    [Fact]
    public void PositioningHintsFollowTheUser()
    {
        ReachPositioning();
        Assert.True(Active("PositioningLayer/TouchToMove"));
        // A drag hides TouchToMove. Four seconds after it goes, PinchToResize shows, and a pinch
        // hides it again.
        Do("drag 562 1000 600 1250 0.3", "wait 1");
        Assert.False(Active("PositioningLayer/TouchToMove"));
        Do("wait 3");
        Assert.True(Active("PositioningLayer/PinchToResize"));
        Do("pinch 562 1218 300 320 0 0.3", "wait 1");
        Assert.False(Active("PositioningLayer/PinchToResize"));
    }

    // Job 7: the tutorial and steps 1 to 4.
    [Fact]
    public void StoryRunsFromTheTutorialThroughStepFour()
    {
        ReachStory();
        // Activating the first tutorial marker opens the second screen; the farmer tap then
        // collects the first item before step 1 starts.
        LookAndTap(-44, 0);
        Assert.True(Active("Steps/Tutorial/SecondScreen"));
        Do("press StoryLayer/Steps/ButtonGetIt", "press StoryLayer/Steps/ButtonGetIt");
        LookAndTap(-36, 0);
        Assert.Equal("1/8", Text("YourCollection/Counter"));
        Do("press YourCollection/CardFarmer/ButtonClose", "press StoryLayer/Steps/ButtonSpecialStep1");
        Assert.Equal(1, PlayerPrefs.GetInt("has_completed_tutorial"));
        Assert.Equal(StoryStep.Step1, Story.CurrentStoryStepEnum);
        // Marker x positions for steps 1 to 4: two each, and three in step 4. Every marker but a
        // step's last goes on with ButtonGetIt; the last one uses ButtonSpecialStep of the next
        // step. After step 4 the score is 4 × 15 = 60%.
        int[][] markers = { new[] { -28, -20 }, new[] { -12, -4 }, new[] { 4, 12 }, new[] { 20, 28, 36 } };
        for (int step = 1; step <= 4; step++)
        {
            foreach (int x in markers[step - 1])
            {
                LookAndTap(x, 6);
                Do(x == markers[step - 1].Last() ? "press StoryLayer/Steps/ButtonSpecialStep" + (step + 1) : "press StoryLayer/Steps/ButtonGetIt");
            }
        }
        Assert.StartsWith("Chapter 5", Story.StoryStepTitle.text);
        Assert.Equal("60%", Text("InGameLayer/Score/Percentage"));
        NoErrors();
    }

    // The tutorial's hint tells whether the marker is on screen; looking at it offers the activate button.
    [Fact]
    public void TutorialHintsFollowTheMarkerAndActivateAdvances()
    {
        ReachStory();
        // The menu button is dimmed to 0.35 alpha while the tutorial runs.
        Assert.Equal(0.35f, Find("HamburguerLayer").GetComponent<CanvasGroup>().alpha);
        // With the marker off screen only the not-visible hint shows, and looking at it swaps the
        // hints.
        Do("camera 200 15 -20 0 0", "wait 0.5");
        Assert.True(Active("Tutorial/FirstScreen/HintNotVisible"));
        Assert.False(Active("Tutorial/FirstScreen/HintVisible"));
        Do("camera -44 15 -20 0 0", "wait 1");
        Assert.True(Active("Tutorial/FirstScreen/HintVisible"));
        Assert.False(Active("Tutorial/FirstScreen/HintNotVisible"));
        Do("press StoryLayer/Steps/ButtonActivate");
        Assert.True(Active("Steps/Tutorial/SecondScreen"));
        NoErrors();
    }

    // The farmer collected before the fifth screen shows its card there, and closing it goes on.
    [Fact]
    public void FarmerCollectedEarlyShowsItsCardOnTheFifthScreen()
    {
        ReachStory();
        LookAndTap(-44, 0);
        // The farmer is collected and its card closed before the fourth screen.
        Do("camera -30 5 -20 0 0", "wait 0.5", "tap 562 1218", "press YourCollection/CardFarmer/ButtonClose", "press StoryLayer/Steps/ButtonGetIt");
        Assert.True(Active("Steps/Tutorial/FourthScreen"));
        LookAndTap(-36, 0);
        // At the fifth-screen tap the farmer's card shows again, without counting a second item.
        Assert.True(Active("YourCollection/CardFarmer/ButtonClose"));
        Do("press YourCollection/CardFarmer/ButtonClose");
        Assert.True(Active("StoryLayer/Steps/ButtonSpecialStep1"));
        Assert.Equal("1/8", Text("YourCollection/Counter"));
    }

    // Returning users skip the tutorial.
    [Fact]
    public void ReturningUserStartsAtStepOne()
    {
        ReachStory(true);
        Assert.Equal(StoryStep.Step1, Story.CurrentStoryStepEnum);
        Assert.False(GlobalVariables.IS_ON_TUTORIAL);
        Assert.True(Active("Steps/Step1/FirstScreen"));
        Assert.False(Active("Steps/Tutorial/FirstScreen"));
        Assert.Equal("Chapter 1: The water journey", Story.StoryStepTitle.text);
    }

    // The demo skips the tutorial and turns step 5 into the finished step.
    [Fact]
    public void DemoSkipsTheTutorialAndEndsAfterStepFour()
    {
        // IS_DEMO is a static, reset in finally so that a failed assert does not leave later tests
        // in demo mode.
        GlobalVariables.IS_DEMO = true;
        try
        {
            ReachStory();
            Assert.Equal(StoryStep.Step1, Story.CurrentStoryStepEnum);
            LookAndTap(-28, 6);
            Do("press StoryLayer/Steps/ButtonSpecialStep2");
            Assert.Equal(StoryStep.Step2, Story.CurrentStoryStepEnum);
            Story.GoToStep(StoryStep.Step4);
            Assert.True(Active("Steps/Step4/RightDamScreen"));
            // In the demo, NextStep from Step4 goes straight to Finished and hides step 4's
            // screen.
            Story.NextStep();
            Assert.Equal(StoryStep.Finished, Story.CurrentStoryStepEnum);
            Assert.True(Active("Steps/Step6/DataMapScreen"));
            Assert.False(Active("Steps/Step4/RightDamScreen"));
        }
        finally
        {
            GlobalVariables.IS_DEMO = false;
        }
    }

    // Hidden positions from the direction, or the given one; a finished disappear deactivates.
    [Fact]
    public void AppearingElementsHideTowardsTheirDirection()
    {
        // The element is 200 × 50 at (10, 20). Top and bottom shift y by the height (70, -30);
        // left and right shift x by the width (-190, 210). Any HiddenPosition other than
        // Vector3.back is used as given.
        var cases = new[]
        {
            (AppearingDirection.FromTop, Vector3.back, new Vector3(10, 70, 0)),
            (AppearingDirection.FromBottom, Vector3.back, new Vector3(10, -30, 0)),
            (AppearingDirection.FromLeft, Vector3.back, new Vector3(-190, 20, 0)),
            (AppearingDirection.FromRight, Vector3.back, new Vector3(210, 20, 0)),
            (AppearingDirection.FromRight, new Vector3(5, 5, 0), new Vector3(5, 5, 0)),
        };
        foreach (var (direction, given, hidden) in cases)
        {
            GameObject go = new GameObject("Element", typeof(RectTransform));
            go.SetActive(false);
            RectTransform rect = (RectTransform)go.transform;
            rect.sizeDelta = new Vector2(200, 50);
            rect.anchoredPosition3D = new Vector3(10, 20, 0);
            AppearingElement element = go.AddComponent<AppearingElement>();
            element.Direction = direction;
            element.HiddenPosition = given;
            element.AppearOnStart = false;
            // With AppearOnStart false, activation moves the element to its hidden position and
            // deactivates it again.
            go.SetActive(true);
            Assert.False(go.activeSelf);
            Assert.Equal(hidden, rect.anchoredPosition3D);
            // Appear brings it back to (10, 20) within a second. Disappear returns it to within
            // 0.2 of the hidden position and deactivates it.
            element.Appear();
            Wait(1);
            Assert.Equal(new Vector3(10, 20, 0), rect.anchoredPosition3D);
            element.Disappear();
            Wait(1);
            Assert.False(go.activeSelf);
            Assert.True(Vector3.Distance(hidden, rect.anchoredPosition3D) < 0.2f);
        }
    }
}
