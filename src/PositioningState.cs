/*
 * Runs the placement step: entering shows UI panel 2 and tells the registered AR main object to
 * start positioning, leaving tells it to stop, and DonePositioning picks the next state.
 */
using UnityEngine;

public class PositioningState : GameState {

    ObjectRegistryManager objectRegistryManager;
    UIManager uiManager;
    
    bool hasRepositionedOnce;
    
    void Start() {
        GetRegistrable<ObjectRegistryManager> (ref objectRegistryManager);
        GetRegistrable<UIManager> (ref uiManager);
    }

    void Update () {
    }

    public override void EnterState() {
        uiManager.GoToPanel(2, true);
        
        // The ARMainObject component is looked up fresh on each call; a missing registry object or
        // component only logs an error.
        ARMainObject arMainObject = objectRegistryManager.arMainObject != null ? objectRegistryManager.arMainObject.GetComponent<ARMainObject>() : null;
        
        if (arMainObject != null) {
            arMainObject.StartPositioning();
        } else {
            Debug.LogError("Could not find AR Main object");
        }
    }

    public override void ExitState() {
        ARMainObject arMainObject = objectRegistryManager.arMainObject != null ? objectRegistryManager.arMainObject.GetComponent<ARMainObject>() : null;

        if (arMainObject != null) {
            arMainObject.StopPositioning();
        } else {
            Debug.LogError("Could not find AR Main object");
        }
    }

    public override void ResetState() {
    }

    public void DonePositioning() {
        // The first call advances to the next state in order; hasRepositionedOnce is never cleared
        // in this class, so every later call goes straight to Customizing.
        if (!hasRepositionedOnce) {
            hasRepositionedOnce = true;
            Toolbox.Instance.GetToolboxComponent<AppManager>().GoToNextState();
        } else {
            Toolbox.Instance.GetToolboxComponent<AppManager>().GoToState(GameStates.Customizing);
        }
    }
}
