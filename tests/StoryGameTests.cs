/*
 * Drives the story scene's game flow: the canoe ride in step 5, the finished step, collecting
 * items, the score, the menus, sharing and analytics log lines, and the scene's animated objects.
 * It then checks the score and canoe rules by setting their state directly. Story reaches the
 * story as a returning user and can jump to a step. CanoeStart, FinishSteps and Collect build the
 * states the tests start from, so CanoeStart and Collect need the StoryLayer to be present
 * already. Checks read UI texts and active flags by scene path, so renaming scene objects breaks
 * them.
 */
using System;
using System.Linq;
using Assets.Scripts;
using CALLAVEL;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

/// <summary>
/// Jobs 8 to 14: the canoe game, the finished step, the collection, the score, the menus, share
/// and analytics, the scene's behaviours; then the rules they rest on.
/// </summary>
public class StoryGameTests : EngineTest
{
    /// <summary>
    /// Path prefixes under the StoryLayer for steps 5 and 6; Step6 holds the screens the Finished
    /// step shows.
    /// </summary>
    const string Step5 = "StoryLayer/Steps/Step5/";
    const string Step6 = "StoryLayer/Steps/Step6/";

    /// <summary>
    /// Passing true to ReachStory starts as a returning user, so the story opens at Step1 and needs
    /// no GoToStep for it.
    /// </summary>
    static StoryLayerScript Story(StoryStep step = StoryStep.Step1)
    {
        ReachStory(true);
        StoryLayerScript story = Find("StoryLayer").GetComponent<StoryLayerScript>();
        if (step != StoryStep.Step1)
        {
            story.GoToStep(step);
        }
        return story;
    }

    /// <summary>
    /// Jumps to Step5, then runs the same camera, wait and tap sequence every canoe start uses, and
    /// finally presses the given start-screen button. FinishSteps' 80% shows that "ButtonSkip"
    /// counts the canoe step as done without a ride.
    /// </summary>
    static void CanoeStart(string button)
    {
        Find("StoryLayer").GetComponent<StoryLayerScript>().GoToStep(StoryStep.Step5);
        Do("camera 44 15 -20 0 0", "wait 0.5", "tap 562 1218", "press " + Step5 + "CanoeStartScreen/" + button);
    }

    /// <summary>
    /// Finishes menu entries 1 to 4 and skips the canoe: 4 × 15 + 20 = 80%, with no item collected
    /// yet.
    /// </summary>
    static StoryLayerScript FinishSteps()
    {
        StoryLayerScript story = Story();
        for (int i = 1; i <= 4; i++)
        {
            story.menuStorySteps[i].FinishStep();
        }
        CanoeStart("ButtonSkip");
        return story;
    }

    /// <summary>
    /// from is inclusive and to exclusive: (0, 8) collects all eight items, (7, 8) only the last.
    /// </summary>
    static void Collect(StoryLayerScript story, int from, int to)
    {
        for (int i = from; i < to; i++)
        {
            story.menuCollectionSteps[i].CollectionStepCollected();
        }
    }

    static CanoeController Canoe()
    {
        return Find("Canoe").GetComponent<CanoeController>();
    }

    [Fact]
    public void CanoeRideSteeredPicksFlagsAndFinishesTheStep()
    {
        Story();
        CanoeStart("ButtonRide");
        Transform spline = Find("SplineCanoe").transform;
        Vector3 splineStart = spline.position;
        Do("hold 1000 1218 0.7", "wait 3");
        // After the hold the canoe runs faster than 1.5 and the spline has moved from its start.
        Assert.True(Canoe().Speed > 1.5f);
        Assert.NotEqual(splineStart, spline.position);
        Do("wait 12");
        // About 15 s in, the ride has ended with 6 of 10 flags. Only the canoe step counts towards
        // the score here, hence 20% after Continue.
        Assert.Equal("6/10", Text(Step5 + "CanoeScreen/Score"));
        Assert.True(Find(Step5 + "CanoeScreen/Dot1").activeSelf);
        Assert.False(Find(Step5 + "CanoeScreen/Dot3").activeSelf);
        Assert.True(Active(Step5 + "CanoeResultScreen"));
        Assert.False(Active("RiverGame"));
        Do("press " + Step5 + "CanoeResultScreen/ButtonContinue");
        Assert.True(Active(Step6 + "DataMapScreen"));
        Assert.Equal("20%", Text("InGameLayer/Score/Percentage"));
        Assert.True(GlobalVariables.HAS_FINISHED_CANOE);

        // A second ride, from the story menu, starts at the start with every flag again.
        Do("press StoryLayer/Menu/MenuStep5", "camera 44 15 -20 0 0", "wait 0.5", "tap 562 1218", "press " + Step5 + "CanoeStartScreen/ButtonRide", "wait 14");
        // With no hold this time, the ride ends at 5/10 and still shows the result screen.
        Assert.Equal("5/10", Text(Step5 + "CanoeScreen/Score"));
        Assert.True(Active(Step5 + "CanoeResultScreen"));
    }

    [Fact]
    public void FinishedStepDiscardsToAScreenAndConfirmLoadsThePoster()
    {
        StoryLayerScript story = Story(StoryStep.Finished);
        // Discarding with items still missing leads to FinishedScreen, whose Share button writes a
        // NativeShare line to the log.
        Do("press " + Step6 + "DataMapScreen/ButtonWallDiscard", "press " + Step6 + "FinishedScreen/ButtonShare");
        Assert.True(Active(Step6 + "FinishedScreen"));
        Assert.Contains("[NativeShare]", log.ToString());

        // With all eight items collected, the same discard leads to AllCompletedScreen instead.
        // GoToStep is repeated so that the discard button is reachable again.
        Collect(story, 0, 8);
        story.GoToStep(StoryStep.Finished);
        Do("press " + Step6 + "DataMapScreen/ButtonWallDiscard");
        Assert.True(Active(Step6 + "AllCompletedScreen"));
        Assert.False(Active(Step6 + "FinishedScreen"));

        story.GoToStep(StoryStep.Finished);
        // Confirm loads another scene: after a second no StoryLayerScript is left, and
        // PositioningPanel exists.
        Do("press " + Step6 + "DataMapScreen/ButtonWallConfirm", "wait 1");
        Assert.Null(UnityEngine.Object.FindObjectOfType<StoryLayerScript>());
        Assert.NotNull(Find("PositioningPanel"));
    }

    [Fact]
    public void FocusedItemIsFramedCollectedAndItsCardClosed()
    {
        Story();
        Do("camera -42 5 -20 0 0", "wait 0.5");
        // While the Fish item is framed, the cursor shows its title, its card offers Collect, and
        // the story steps are hidden.
        Assert.Equal("Fish", Text("Cursor/Title"));
        Assert.True(Active("YourCollection/CardFish/ButtonCollect"));
        Assert.False(Active("StoryLayer/Steps"));

        Do("tap 562 1218");
        Assert.Equal("1/8", Text("YourCollection/Counter"));
        Assert.True(Active("YourCollection/CardFish/ButtonClose"));
        // Collecting hides the Fish marker; at Finished it stays hidden, while the uncollected Dam
        // marker is shown.
        Assert.False(Find("CollectionMarkerFish").GetComponent<Renderer>().enabled);

        Do("press YourCollection/CardFish/ButtonClose");
        Assert.False(Active("YourCollection/Panel"));
        Assert.True(Active("StoryLayer/Steps"));

        Find("StoryLayer").GetComponent<StoryLayerScript>().GoToStep(StoryStep.Finished);
        Assert.False(Find("CollectionMarkerFish").GetComponent<Renderer>().enabled);
        Assert.True(Find("CollectionMarkerDam").GetComponent<Renderer>().enabled);
    }

    /// <summary>An item may have no marker, and an element no collection step; both take taps.</summary>
    [Fact]
    public void ItemsWithoutAMarkerOrAStepAreTappedSafely()
    {
        StoryLayerScript story = Story();
        // Both items lose their marker, yet tapping still collects, and the other markers still
        // update at Finished.
        Find("ItemFish").GetComponent<InteractiveElementScript>().SelectedCollectionMarker = null;
        Find("ItemFarmer").GetComponent<InteractiveElementScript>().SelectedCollectionMarker = null;
        Do("camera -42 5 -20 0 0", "wait 0.5", "tap 562 1218");
        Assert.Equal("1/8", Text("YourCollection/Counter"));
        Do("press YourCollection/CardFish/ButtonClose");
        story.GoToStep(StoryStep.Finished);
        Assert.True(Find("CollectionMarkerDam").GetComponent<Renderer>().enabled);

        // The bird's collection step is NONE; the log check catches any exception raised by
        // tapping it.
        Find("ItemBird").GetComponent<InteractiveElementScript>().collectionStep = CollectionStep.NONE;
        Do("camera -18 5 -20 0 0", "wait 0.5", "tap 562 1218");
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void ScoreReachesHundredWithEveryStepAndItem()
    {
        StoryLayerScript story = FinishSteps();
        Assert.Equal("80%", Text("InGameLayer/Score/Percentage"));
        Assert.False(Active("CompletedLayer"));

        // 80 + 8 × 2.5 = 100 exactly, which fills the bar, shows CompletedLayer and moves the
        // story to Finished.
        Collect(story, 0, 8);
        Assert.Equal("100%", Text("InGameLayer/Score/Percentage"));
        Assert.Equal(1f, Find("InGameLayer/Score/Bar").transform.localScale.x);
        Assert.True(Active("CompletedLayer"));
        Assert.Equal(StoryStep.Finished, story.CurrentStoryStepEnum);
    }

    [Fact]
    public void MenusRevisitDoneStepsAndTheHamburgerRepositionsOpensAboutAndRestarts()
    {
        StoryLayerScript story = Story();
        story.menuStorySteps[1].FinishStep();
        story.menuStorySteps[2].FinishStep();
        Collect(story, 0, 1);
        Do("press YourCollection/CardFish/ButtonClose", "press StoryLayer/Menu/MenuStep3");
        // Step 3 has not been finished, and pressing its menu entry leaves the story at Step1.
        Assert.Equal(StoryStep.Step1, story.CurrentStoryStepEnum);
        Do("press StoryLayer/Menu/MenuStep2", "press StoryLayer/Menu/MenuStep1");
        // Two finished steps plus one item give 15 + 15 + 2.5 = 32.5, shown truncated as 32%.
        Assert.Equal("32%", Text("InGameLayer/Score/Percentage"));
        Do("press StoryLayer/Menu/MenuStep2");
        Assert.True(Active("StoryLayer/Steps/Step2/EnergyDemandScreen"));

        Do("press HamburguerLayer/ButtonMenu", "press MenuLayer/ButtonChangePosition");
        Assert.True(Active("PositioningLayer"));
        // Repositioning returns to the step that was current before, Step2.
        Do("press PositioningLayer/ButtonOk", "wait 1");
        Assert.Equal(StoryStep.Step2, story.CurrentStoryStepEnum);

        Do("press HamburguerLayer/ButtonMenu", "press MenuLayer/ButtonAbout");
        Assert.True(Active("AboutLayer"));
        // About runs through all five info screens and surface detection before positioning again;
        // the story resumes at Step2.
        Do("press AboutLayer/ButtonReady", "press CameraLayer/ButtonReady", "press SurfaceLayer/ButtonReady", "press DistanceLayer/ButtonReady",
            "press MovingLayer/ButtonReady", "surface 0 0 0", "wait 3", "press PositioningLayer/ButtonOk", "wait 1");
        Assert.True(Active("StoryLayer/Steps/Step2"));
        Assert.Equal(StoryStep.Step2, story.CurrentStoryStepEnum);

        // Restart clears all progress: tutorial first screen, 0% and 0/8.
        Do("press HamburguerLayer/ButtonMenu", "press MenuLayer/ButtonRestart", "wait 1");
        Assert.True(Active("StoryLayer/Steps/Tutorial/FirstScreen"));
        Assert.Equal("0%", Text("InGameLayer/Score/Percentage"));
        Assert.Equal("0/8", Text("YourCollection/Counter"));
        // A menu press right after the restart leaves MenuLayer closed.
        Do("press HamburguerLayer/ButtonMenu");
        Assert.False(Active("MenuLayer"));
    }

    [Fact]
    public void CompletedScreenSharesAndEventsReachAnalytics()
    {
        // Completing everything exposes the Share button on CompletedLayer; events from the whole
        // run are then checked as analytics log lines.
        Collect(FinishSteps(), 0, 8);
        Do("press CompletedLayer/ButtonShare");
        string text = log.ToString();
        Assert.Contains("[NativeShare] Select sharing app", text);
        Assert.Contains("https://itunes.apple.com/", text);
        Assert.Contains("[Firebase Analytics] Collection_Item_Collected (collectionStep = Dam)", text);
        Assert.Contains("[Firebase Analytics] Marker_Touched (marker = Step5_CanoeWelcomeScreen)", text);
        Assert.Contains("[Firebase Analytics] Navigated_to_StoryStep (storyStep = Finished)", text);
    }

    [Fact]
    public void SceneBehavioursAnimateTheModel()
    {
        Story();
        Transform jeep = Find("Jeep").transform, bird = Find("Bird").transform, marker = Find("CollectionMarkerFish").transform;
        Vector3 jeepAt = jeep.position, birdAt = bird.position, markerAt = marker.localPosition;
        Quaternion markerTurn = marker.localRotation;
        // Half a second is enough for the jeep, the bird and the marker to move. The marker's
        // height stays within 1.25 ± 0.16.
        Do("wait 0.5");
        Assert.NotEqual(jeepAt, jeep.position);
        Assert.NotEqual(birdAt, bird.position);
        Assert.NotEqual(markerAt.y, marker.localPosition.y);
        Assert.InRange(marker.localPosition.y, 1.09f, 1.41f);
        Assert.NotEqual(markerTurn, marker.localRotation);
        Assert.Equal(ShadowCastingMode.Off, Find("Windmill0").GetComponent<MeshRenderer>().shadowCastingMode);
        MaterialSwapperScript swapper = Find("Terreno_Final").GetComponent<MaterialSwapperScript>();
        // The swapper puts the low or the high material in the renderer's first slot.
        swapper.ChangeToLow();
        Assert.Same(swapper.materialLow, swapper.GetComponent<Renderer>().materials[0]);
        swapper.ChangeToHigh();
        Assert.Same(swapper.materialHigh, swapper.GetComponent<Renderer>().materials[0]);

        Find("FreeRiverOverlay").GetComponent<OverlayScript>().Show();
        Do("camera 30 5 -20 0 0", "wait 0.1");
        Transform label = Find("FreeRiverOverlay/Label").transform;
        // The target uses the label's own height, so only facing in the horizontal plane is
        // checked. A dot product above 0.9999 means within about 0.8 degrees.
        Vector3 toCamera = new Vector3(30, label.position.y, -20) - label.position;
        Assert.True(Vector3.Dot(label.forward, toCamera.normalized) > 0.9999f);

        Do("camera -18 5 -20 0 0", "wait 0.5");
        // Near the bird, its clue plays as fully 3D sound (spatialBlend 1); moving the camera far
        // above stops it.
        AudioSource clue = Find("ItemBird").GetComponent<AudioSource>();
        Assert.True(clue.isPlaying);
        Assert.Equal(1f, clue.spatialBlend);
        Do("camera 0 50 -20 0 0", "wait 0.5");
        Assert.False(clue.isPlaying);

        Transform compass = Find("Compass").transform;
        Quaternion compassAt = compass.rotation;
        // A one-second drag must turn the compass.
        Do("camera 45 2 -55 0 0", "drag 562 1218 800 1218 1");
        Assert.NotEqual(compassAt, compass.rotation);
    }

    /// <summary>Responsive texts and objects follow the screen: the iOS player keeps the iPad layout, a small Android screen takes the phone's.</summary>
    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, 40, "FrameIPad")]
    [InlineData(RuntimePlatform.Android, 28, "FrameIPhone")]
    public void ResponsiveElementsFollowTheScreen(RuntimePlatform platform, int size, string frame)
    {
        // The platform is set before the scene loads. The About layer is then opened through the
        // lifecycle state rather than through the menu.
        EngineHost.SetPlatform(platform);
        EngineHost.LoadScene("Welcome");
        Wait(0.1f);
        Find("LaunchManager").GetComponent<LaunchManagerScript>().GlobalLayerScript.ChangeAppLifecycleState(AppLifecycleState.ABOUT);
        Wait(0.1f);
        Assert.Equal(size, Find("AboutLayer/Title").GetComponent<UnityEngine.UI.Text>().fontSize);
        // Exactly one child of Frame is active, and it is the one named in the case.
        Assert.Equal(new[] { frame }, Find("AboutLayer/Frame").transform.Cast<Transform>().Where(f => f.gameObject.activeSelf).Select(f => f.name));
    }

    /// <summary>Steps 1-4 weigh 15, step 5 weighs 20, items 2.5 truncated; completed only at exactly 100.</summary>
    [Fact]
    public void ScoreWeighsStepsAndItemsAndCompletesOnlyAtHundred()
    {
        Story();
        ScoreScript score = Find("InGameLayer/Score").GetComponent<ScoreScript>();
        // Step2 is worth 15 and three items 7.5, so 22.5 shows as 22%; Tutorial and Finished add
        // nothing.
        score.StoryStepsDictionary[StoryStep.Step2] = true;
        score.StoryStepsDictionary[StoryStep.Tutorial] = true;
        score.StoryStepsDictionary[StoryStep.Finished] = true;
        score.CollectionStepsCompleted = 3;
        score.UpdateScore();
        Assert.Equal("22%", Text("InGameLayer/Score/Percentage"));

        // Adding Step5 and setting one item gives 15 + 20 + 2.5 = 37.5, so 37%. The item count
        // replaces the earlier value rather than adding to it.
        score.StoryStepsDictionary[StoryStep.Step5] = true;
        score.CollectionStepsCompleted = 1;
        score.UpdateScore();
        Assert.Equal("37%", Text("InGameLayer/Score/Percentage"));

        foreach (StoryStep step in new[] { StoryStep.Step1, StoryStep.Step3, StoryStep.Step4 })
        {
            score.StoryStepsDictionary[step] = true;
        }
        // All five weighted steps make 80, and nine items add 22.5, so 102.5 shows as 102%. The
        // bar is clamped at 1, but CompletedLayer stays off because it needs exactly 100.
        score.CollectionStepsCompleted = 9;
        score.UpdateScore();
        Assert.Equal("102%", Text("InGameLayer/Score/Percentage"));
        Assert.Equal(1f, Find("InGameLayer/Score/Bar").transform.localScale.x);
        Assert.False(Active("CompletedLayer"));
    }

    /// <summary>The story jumps to Finished only with eight items and the canoe done; with eight the canoe skips its result.</summary>
    [Fact]
    public void CollectionFinishesTheStoryOnlyWithEightItemsAndTheCanoe()
    {
        StoryLayerScript story = Story();
        // The canoe flag is a static, set directly. Even with it true, seven items do not finish
        // the story.
        GlobalVariables.HAS_FINISHED_CANOE = true;
        Collect(story, 0, 7);
        Assert.Equal(StoryStep.Step1, story.CurrentStoryStepEnum);
        // With eight items but the flag false, the story stays at Step1. The ride then completes
        // the canoe, and the story jumps to Finished without the result screen.
        GlobalVariables.HAS_FINISHED_CANOE = false;
        Collect(story, 7, 8);
        Assert.Equal("8/8", Text("YourCollection/Counter"));
        Assert.Equal(StoryStep.Step1, story.CurrentStoryStepEnum);

        CanoeStart("ButtonRide");
        Do("wait 15");
        Assert.False(Active(Step5 + "CanoeResultScreen"));
        Assert.Equal(StoryStep.Finished, story.CurrentStoryStepEnum);
    }

    /// <summary>A boost eases from its speed back to originalSpeed over increseSpeedDuration.</summary>
    [Fact]
    public void SpeedBoostEasesBackToOriginalSpeed()
    {
        Story(StoryStep.Step5);
        Find("RiverGame").GetComponent<RiverGameScript>().Show();
        CanoeController canoe = Canoe();
        // originalSpeed is set before the boost so the end value is known. A 2.9–3.1 reading at
        // one second is what a straight fall from 4 to 1 over three seconds gives; by 3.5 s the
        // speed must be exactly 1.
        canoe.originalSpeed = 1f;
        canoe.IncreseSpeed(4f);
        Wait(1f);
        Assert.InRange(canoe.Speed, 2.9f, 3.1f);
        Wait(2.5f);
        Assert.Equal(1f, canoe.Speed);
    }

    /// <summary>A flag is counted once however often it is picked, and only by the player.</summary>
    [Fact]
    public void FlagsAreCountedOnceEachAndOnlyForThePlayer()
    {
        Story();
        CanoeStart("ButtonRide");
        GameController game = Find("GameController").GetComponent<GameController>();
        // Reporting flag 4 twice still counts it once.
        game.FlagHasBeenPicked(4);
        game.FlagHasBeenPicked(4);
        Assert.Equal("1/10", Text(Step5 + "CanoeScreen/Score"));

        // A plain object with only a BoxCollider, placed at Flag7, removes the flag but adds no
        // point.
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<BoxCollider>();
        rock.transform.position = Find("Flag7").transform.position;
        Wait(0.1f);
        Assert.False(Find("Flag7").activeSelf);
        Assert.Equal("1/10", Text(Step5 + "CanoeScreen/Score"));
    }
}
