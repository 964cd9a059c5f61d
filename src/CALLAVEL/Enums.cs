namespace CALLAVEL
{
    /// <summary>
    /// The app's lifecycle states, in the order the app goes through them.
    /// </summary>
    public enum AppLifecycleState
    {
        NONE,
        LOADING,
        ABOUT,
        CAMERA_INFO,
        SURFACE_INFO,
        DISTANCE_INFO,
        MOVING_INFO,
        DETECTING_SURFACE,
        POSITIONING,
        IN_GAME
    }

    /// <summary>
    /// How an AppearingElement comes in and goes out.
    /// </summary>
    public enum AppearingAnimation
    {
        Translate,
        Fade,
        TranslateAndFade
    }

    /// <summary>
    /// The side an AppearingElement comes in from.
    /// </summary>
    public enum AppearingDirection
    {
        FromTop,
        FromBottom,
        FromLeft,
        FromRight
    }

    /// <summary>
    /// Story steps in play order. storySteps and menuStorySteps are indexed by these values, and
    /// NextStep adds one, so Step5 is followed by Finished.
    /// </summary>
    public enum StoryStep
    {
        Tutorial,
        Step1,
        Step2,
        Step3,
        Step4,
        Step5,
        Finished,
        None
    }

    /// <summary>
    /// Story screens named "step child_screen child": the first part is a child of "Steps", the
    /// second a child of that step. Finished's screens live under "Step6".
    /// </summary>
    public enum StoryStepsScreen
    {
        Tutorial_FirstScreen,
        Tutorial_SecondScreen,
        Tutorial_ThirdScreen,
        Tutorial_FourthScreen,
        Tutorial_FifthScreen,
        Tutorial_SixthScreen,
        Step1_FirstScreen,
        Step1_WaterJourneyScreen,
        Step1_SedimentsScreen,
        Step2_EnergyDemandScreen,
        Step2_FragmentedRiverScreen,
        Step3_FreeRiverScreen,
        Step3_ReconnectedScreen,
        Step4_SustainableScreen,
        Step4_RightDamScreen,
        Step4_StillFreeScreen,
        Step5_CanoeWelcomeScreen,
        Step5_CanoeStartScreen,
        Step5_CanoeScreen,
        Step5_CanoeResultScreen,
        Step6_DataMapScreen,
        Step6_FinishedScreen,
        Step6_AllCompletedScreen
    }

    /// <summary>
    /// One story marker per screen that shows markers, named like its screen.
    /// </summary>
    public enum MarkerId
    {
        Tutorial_FirstScreen,
        Tutorial_FourthScreen,
        Step1_FirstScreen,
        Step1_SedimentsScreen,
        Step2_EnergyDemandScreen,
        Step2_FragmentedRiverScreen,
        Step3_FreeRiverScreen,
        Step3_ReconnectedScreen,
        Step4_SustainableScreen,
        Step4_RightDamScreen,
        Step4_StillFreeScreen,
        Step5_CanoeWelcomeScreen
    }

    /// <summary>
    /// The eight collection items, numbered from 1 so that item n is menuCollectionSteps[n - 1];
    /// NONE marks an element that is not a collection item.
    /// </summary>
    public enum CollectionStep
    {
        NONE = 0,
        Fish = 1,
        Farmer = 2,
        Bird = 3,
        Lioness = 4,
        Tiger = 5,
        Jeep = 6,
        Windmill = 7,
        Dam = 8
    }

    /// <summary>
    /// Kind of a collection card.
    /// </summary>
    public enum CollectionStepType
    {
    }

    /// <summary>
    /// Where the main object stands: on the floor or raised to table height.
    /// </summary>
    public enum MainObjectShape
    {
        Flat,
        Table
    }

    /// <summary>
    /// Positioning state of the main object.
    /// </summary>
    public enum MainObjectState
    {
        Invisible,
        Positioning,
        Positioned
    }

    /// <summary>
    /// Voice-overs, in the order of VoiceOverManagerScript.voiceOvers.
    /// </summary>
    public enum VoiceOverType
    {
        Intro,
        Welcome,
        Ocean,
        Sediments,
        People,
        Dams,
        Places,
        Heal,
        Strategy,
        Planning,
        Diverse
    }
}
