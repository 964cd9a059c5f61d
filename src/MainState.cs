/*
 * Game state that fetches its UI, layer and model helpers at start, shows the squares panel and
 * all layers on entry, hides layers on exit, and swaps two panels from buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainState : GameState
{
    UIManager uiManager;
    ModelInstantiator modelInstantiator;
    LayersManager layersManager;


    // Use this for initialization
    void Start () {
        // Fills the fields that the state methods use, so EnterState and ExitState need Start to
        // have run first.
        GetRegistrable<LayersManager>(ref layersManager); 
        GetRegistrable<UIManager>(ref uiManager);
        GetRegistrable<ModelInstantiator>(ref modelInstantiator);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public override void EnterState()
    {
        base.EnterState();
        uiManager.GoToPanel((int)MainPanels.SQUARES, true);
        layersManager.ShowAllLayers();
    }
    public override void ExitState()
    {
        base.ExitState();
        layersManager.ShutDownAllToggles();
        layersManager.HideAllLayers();
    }
    public override void ResetState()
    {
        base.ResetState();
    }

    /// <summary>
    /// The two button handlers mirror each other: each shows one panel and hides the other.
    /// </summary>
    public void OpenLayersButton() {
        uiManager.ShowPanel((int)MainPanels.LAYERS_PANEL);
        uiManager.HidePanel((int)MainPanels.SQUARES);
    }

    public void CloseLayersButton() {
        uiManager.ShowPanel((int)MainPanels.SQUARES);
        uiManager.HidePanel((int)MainPanels.LAYERS_PANEL);
    }
}
