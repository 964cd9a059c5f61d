/*
 * Shows a two-page tutorial on the first entry only, remembered through PlayerPrefs, and otherwise
 * moves straight on to the next state.
 */
using UnityEngine;

public class TutorialState : GameState {

    UIManager uiManager;

    [SerializeField] GameObject tutorial1;
    [SerializeField] GameObject tutorial2;

    void Start() {
        GetRegistrable<UIManager> (ref uiManager);
    }

    void Update () {
    }

    public override void EnterState() {
        base.EnterState();
        
        // The key is set to 100 as soon as the tutorial is shown, so any later entry, even in a
        // new session, skips it.
        if (PlayerPrefs.GetInt("HasPlayedTutorial") == 100) {
            SkipTutorial();
        } else {
            Debug.Log("Entered tutorial state");
            uiManager.GoToPanel(3, true);
            uiManager.ShowPanel(tutorial1);
            
            PlayerPrefs.SetInt("HasPlayedTutorial", 100);
        }
    }

    public override void ExitState() {
        base.ExitState();
    }

    public override void ResetState() {
        base.ResetState();
    }

    public void NextButtonTutorial() {
        // Both fades run at once over transitionDuration.
        uiManager.HidePanel(tutorial1);
        uiManager.ShowPanel(tutorial2);
    }

    public void SkipTutorial() {
        Toolbox.Instance.GetToolboxComponent<AppManager>().GoToNextState();
    }
}
