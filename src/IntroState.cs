/*
 * Holds the intro screen for startupWaitTime seconds (4 by default) after each entry, then
 * advances the app to its next state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroState : GameState {

    IEnumerator currentCoroutine;
    [SerializeField] float startupWaitTime = 4;

    void Start() {
    }

    void Update () {
    }

    public override void EnterState() {
        base.EnterState();

        // Restarting the timer on re-entry keeps two countdowns from both advancing the state.
        if (currentCoroutine != null) {
            StopCoroutine(currentCoroutine);
        }

        currentCoroutine = StartupCoroutine();
        StartCoroutine(currentCoroutine);
    }

    public override void ExitState() {
        base.ExitState();

        // Leaving the state early cancels the countdown, so it never advances the app from a
        // different state.
        if (currentCoroutine != null) {
            StopCoroutine(currentCoroutine);
        }
    }

    public override void ResetState() {
        base.ResetState();
    }

    IEnumerator StartupCoroutine() {
        Debug.Log("Initiated Startup Coroutine");

        yield return new WaitForSeconds (startupWaitTime);

        Debug.Log("Going to next state");

        Toolbox.Instance.GetToolboxComponent<AppManager>().GoToNextState();
    }
}
