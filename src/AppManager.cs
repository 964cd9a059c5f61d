using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the app states in GameStates order and switches between them: the current state
/// exits, then the new one enters. Intro is entered when the scene starts.
/// </summary>
public class AppManager : ToolboxRegistrable
{
    [SerializeField] GameState[] states;
    public int currentStateIndex;

    void Start()
    {
        StartCoroutine(EnterFirstStateCoroutine());
    }

    /// <summary>
    /// Waits one frame so every state's Start has fetched its managers before Intro is entered.
    /// </summary>
    IEnumerator EnterFirstStateCoroutine()
    {
        yield return null;

        currentStateIndex = (int)GameStates.Intro;
        states[currentStateIndex].EnterState();
    }

    public void GoToNextState()
    {
        GoToState((GameStates)(currentStateIndex + 1));
    }

    public void GoToState(GameStates state)
    {
        Debug.Log("Going from state " + (GameStates)currentStateIndex + " to " + state);
        states[currentStateIndex].ExitState();
        currentStateIndex = (int)state;
        states[currentStateIndex].EnterState();
    }
}
