/// <summary>
/// The app states in the order GoToNextState hands on; each value indexes AppManager's states.
/// </summary>
public enum GameStates
{
    Intro,
    Scanning,
    Positioning,
    Tutorial,
    Customizing
}
