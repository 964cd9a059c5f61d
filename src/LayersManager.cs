/*
 * Drives a set of layer toggles, each of which shows one layer's panels and switches on a model
 * toggle for whichever AR mode was detected. Every show and hide picks the plane or image variant
 * from ARSwitchManager's hasDetectedPlane and hasDetectedImage. The shown detection code only ever
 * sets one of these, so one family of panels is used, and none while neither is set. Start
 * subscribes InitializeLayers to the registry's registeredObject event, so registering the main
 * object selects layer 0. CheckLayers rebuilds the visible layers from the toggle states.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayersManager : ToolboxRegistrable
{
    #region REGISTRABLES_HANDLING
    private UIManager uiManager;
    private ModelInstantiator modelInstantiator;
    private ObjectRegistryManager objectRegistryManager;
    private ARSwitchManager arSwitchManager;
    private MainState mainState;
    #endregion

    /// <summary>
    /// The layer and button arrays and modelToShow are indexed by toggle index, so each must be at
    /// least as long as toggles.
    /// </summary>
    [SerializeField]
    public GameObject[] layersPlane;
    [SerializeField]
    public GameObject[] layersPlaneButtons;

    [SerializeField]
    public GameObject[] layersImage;
    [SerializeField]
    public GameObject[] layersImageButtons;

    [SerializeField]
    private GameObject hiddenLayerPlane;
    [SerializeField]
    private GameObject hiddenLayerImage;

    [SerializeField]
    private GameObject layerContainerPlane;
    [SerializeField]
    private GameObject layerContainerImage;

    [SerializeField]
    public Toggle[] toggles;

    [SerializeField]
    public Toggle[] layersPlaneToggles;
    [SerializeField]
    public Toggle[] layersImageToggles;

    /// <summary>
    /// Maps a layer index to the index of the model toggle that layer turns on; e.g. modelToShow[2]
    /// = 0 makes layer 2 switch on model toggle 0.
    /// </summary>
    [SerializeField]
    private int[] modelToShow;

    /// <summary>
    /// Set by GoToLayer and consumed by the next CheckLayers(true), which then skips
    /// mainState.CloseLayersButton once.
    /// </summary>
    private bool dontShowMain = false;

    /// <summary>
    /// Index of the last toggle that CheckLayers found on, or -1 after ClearAllLayers.
    /// </summary>
    public int currentLayerIndex = 0;

    private bool isTransitioning = false;

    // Use this for initialization
    void Start ()
    {
        this.GetRegistrable(ref uiManager);
        this.GetRegistrable(ref arSwitchManager);
        this.GetRegistrable(ref mainState);
        this.GetRegistrable(ref objectRegistryManager);
        objectRegistryManager.registeredObject.AddListener(InitializeLayers);
    }

    void OnDestroy()
    {
        objectRegistryManager.registeredObject.RemoveListener(InitializeLayers);
    }

    public void ShowAllLayers()
    {
        if(arSwitchManager.hasDetectedPlane)
        {
            uiManager.ShowPanel(layerContainerPlane);
        }
        if (arSwitchManager.hasDetectedImage)
        {
            uiManager.ShowPanel(layerContainerImage);
        }
    }

    public void HideAllLayers()
    {
        if (arSwitchManager.hasDetectedPlane)
        {
            uiManager.HidePanel(layerContainerPlane);
        }
        if (arSwitchManager.hasDetectedImage)
        {
            uiManager.HidePanel(layerContainerImage);
        }
    }

    public void InitializeLayers()
    {
        GoToLayer(0);
    }

    public void GoToLayer(int layerIndex)
    {
        dontShowMain = true;

        // Setting isOn raises the toggle's value-changed event only when the value actually
        // changes, so selecting a toggle that is already on raises nothing and dontShowMain stays
        // set.
        toggles[layerIndex].isOn = true;
    }

    public void ClearAllLayers()
    {
        for(int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = false;
        }
        // Once all toggles are off, CheckLayers(true) disables every layer and, unless
        // dontShowMain is pending, calls CloseLayersButton. currentLayerIndex stays -1 because no
        // toggle is on.
        currentLayerIndex = -1;
        CheckLayers(true);
    }

    public void ShutDownAllToggles()
    {
        if (arSwitchManager.hasDetectedPlane)
        {
            for (int i = 0; i < layersPlaneToggles.Length; i++)
            {
                layersPlaneToggles[i].isOn = false;
            }
        }
        if (arSwitchManager.hasDetectedImage)
        {
            for (int i = 0; i < layersImageToggles.Length; i++)
            {
                layersImageToggles[i].isOn = false;
            }
        }
    }

    /// <summary>
    /// Only the toggle family for the detected mode is inspected, and with neither flag set the
    /// result is true.
    /// </summary>
    public bool AreAllTogglesOff()
    {
        bool areAllTogglesOff = true;

        if (arSwitchManager.hasDetectedPlane)
        {
            for (int i = 0; i < layersPlaneToggles.Length; i++)
            {
                if (layersPlaneToggles[i].isOn)
                {
                    areAllTogglesOff = false;
                }
            }
        }

        if (arSwitchManager.hasDetectedImage)
        {
            for (int i = 0; i < layersImageToggles.Length; i++)
            {
                if (layersImageToggles[i].isOn)
                {
                    areAllTogglesOff = false;
                }
            }
        }

        Debug.Log("ALL TOGGLES ARE " + areAllTogglesOff);

        return areAllTogglesOff;
    }

    public void CheckLayers(bool isOn)
    {
        // The hidden layer is hidden on every call. With isOn false, that is all this method
        // does.
        HideHiddenLayer();

        Debug.Log("CheckLayers " + isOn);

        if (isOn)
        {
            // Every toggle is visited: the layers of toggles that are on are enabled and the rest
            // are hidden. With several on, all of them show, and currentLayerIndex ends at the
            // highest index that is on.
            for (int i = 0; i < toggles.Length; i++)
            {
                if (toggles[i].isOn)
                {
                    EnableLayer(i);
                    currentLayerIndex = i;
                }
                else
                {
                    DisableLayer(i);
                }
            }

            if (dontShowMain)
            {
                dontShowMain = false;
            }
            else
            {
                mainState.CloseLayersButton();
            }
        }
    }

    public void EnableLayer(int layerIndex)
    {
        uiManager.SetLayerTitle(layerIndex);

        Debug.Log("EnableLayer " + layerIndex);

        if (arSwitchManager.hasDetectedPlane)
        {
            // This turns a model toggle on, but nothing here turns it off, because DisableLayer
            // only hides panels.
            layersPlaneToggles[modelToShow[layerIndex]].isOn = true;

            uiManager.ShowPanel(layersPlane[layerIndex]);
            uiManager.ShowPanel(layersPlaneButtons[layerIndex]);
        }
        if (arSwitchManager.hasDetectedImage)
        {
            layersImageToggles[modelToShow[layerIndex]].isOn = true;

            uiManager.ShowPanel(layersImage[layerIndex]);
            uiManager.ShowPanel(layersImageButtons[layerIndex]);
        }
    }

    public void DisableLayer(int layerIndex)
    {
        if (arSwitchManager.hasDetectedPlane)
        {
            uiManager.HidePanel(layersPlane[layerIndex]);
            uiManager.HidePanel(layersPlaneButtons[layerIndex]);
        }
        if (arSwitchManager.hasDetectedImage)
        {
            uiManager.HidePanel(layersImage[layerIndex]);
            uiManager.HidePanel(layersImageButtons[layerIndex]);
        }
    }

    public void ToggleHiddenLayer(bool isOn)
    {
        if (isOn)
        {
            ShowHiddenLayer();
        }
        else
        {
            HideHiddenLayer();
        }
    }

    #region SHOW_HIDE_METHODS

    public void ShowHiddenLayer()
    {
        if (arSwitchManager.hasDetectedPlane)
        {
            uiManager.ShowPanel(hiddenLayerPlane);
        }
        if (arSwitchManager.hasDetectedImage)
        {
            uiManager.ShowPanel(hiddenLayerImage);
        }
    }

    public void HideHiddenLayer()
    {
        if (arSwitchManager.hasDetectedPlane)
        {
            uiManager.HidePanel(hiddenLayerPlane);
        }
        if (arSwitchManager.hasDetectedImage)
        {
            uiManager.HidePanel(hiddenLayerImage);
        }
    }
    #endregion
}
