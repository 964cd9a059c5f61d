using System;
using Assets.Scripts;
using CALLAVEL;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class StoryGameTests : EngineTest
{
    readonly ITestOutputHelper output;
    public StoryGameTests(ITestOutputHelper o) { output = o; }

    [Fact]
    public void Explore()
    {
        PlayerPrefs.SetInt("has_completed_tutorial", 1);
        ReachStory();
        Find("StoryLayer").GetComponent<StoryLayerScript>().GoToStep(StoryStep.Step5);
        Do("wait 1", "camera 44 15 -20 0 0", "wait 0.5", "tap 562 1218", "wait 1");
        Do("press StoryLayer/Steps/Step5/CanoeStartScreen/ButtonRide", "hold 1000 1218 0.5", "wait 15", "show StoryLayer/Steps/Step5/CanoeScreen/Score", "show StoryLayer/Steps/Step5/CanoeResultScreen", "show InGameLayer/Score/Percentage");
        Do("press StoryLayer/Steps/Step5/CanoeResultScreen/ButtonContinue", "wait 1", "show StoryLayer/Steps/Step6/DataMapScreen", "show InGameLayer/Score/Percentage");
        GlobalVariables.HAS_FINISHED_CANOE = false;
        output.WriteLine(log.ToString());
    }
}
