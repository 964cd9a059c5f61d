/*
 * Central UI controller registered in the Toolbox: it fades panels in and out through CanvasGroup
 * alpha tweens, fills in per-model info, layer titles and layer intros, steps through layers, and
 * picks a platform menu. A panel change runs GoToPanel, WaitForPanel, GoToPanelCoroutine, then
 * HidePanelAndElements and ShowPanelAndElements. The bool fields isChangingPanel, isTransitioning,
 * isTextTransitioning and isChangingLayer act as locks that make overlapping requests wait or be
 * dropped. Fades and the coroutine waits after them share transitionDuration, so changing it keeps
 * the timings in step, and interactivity is switched only after a fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using CALLAVEL;

public class UIManager : ToolboxRegistrable {

    [SerializeField] GameObject[] panels;
    [SerializeField] ModelInstantiator modelInstantiator;
    [SerializeField] LayersManager layersManager;


    /// <summary>
    /// Index into panels of the panel now shown; 100 is treated as no current panel, so
    /// GoToPanelCoroutine skips hiding.
    /// </summary>
    [SerializeField] int currentIndex;

    [SerializeField] string[] infoTexts;
    [SerializeField] string[] infoTitles;
    [SerializeField] string[] layerTitles;
    [SerializeField] Sprite[] infoSprites;
    [SerializeField] Sprite[] layerSprites;

    [SerializeField] Text infoText;
    [SerializeField] Text infoTitle;
    [SerializeField] Text layerTitle;
    [SerializeField] Text layerTitleIphone;

    [SerializeField] Image infoImage;
    [SerializeField] Image layerImage;

    [SerializeField] GameObject infoTextContainer;
    [SerializeField] GameObject repositionButton;
    [SerializeField] GameObject repositionSeparator;
    [SerializeField] GameObject scaleButton;

    [SerializeField] bool automateWindow;
    /// <summary>
    /// -1 means no info entry is shown; TouchedModel compares against it to ignore repeat touches.
    /// </summary>
    public int lastInfoIndex;

    
    [SerializeField] bool isTransitioning;
    [SerializeField] bool isChangingPanel;
    [SerializeField] bool isTextTransitioning;
    [SerializeField] bool isInfoWindowOpen;
    [SerializeField] bool isChangingLayer;
    
    /// <summary>
    /// Last toggle turned on through TouchedModelToggle; CloseInfoWindow(true) unticks it.
    /// </summary>
    public Toggle lastToggle;

    /// <summary>
    /// Only the latest waiting panel request is kept, since GoToPanel stops the previous one.
    /// </summary>
    IEnumerator waitForPanelCoroutine;
    
    /// <summary>
    /// Length in seconds of every fade and size tween and of the waits that follow them.
    /// </summary>
    [SerializeField] public float transitionDuration = .5f;

   [SerializeField] GameObject layerIntroContainer;
    [SerializeField] Text layerIntroText;
    [SerializeField] string[] layerIntroTexts;
    /// <summary>
    /// Tracked apart from isInfoWindowOpen even though the layer intro fades the same
    /// infoTextContainer.
    /// </summary>
    bool isLayerIntroTransitioning;
    bool isLayerIntroOpen;

    /// <summary>
    /// The menu for the platform: large in the editor, small on Android, x on the iOS player.
    /// </summary>
    [SerializeField] GameObject largeMenu, smallMenu, xMenu;
    GameObject menuToUse;

    void Start() {
        // InitializeMenu must run before ShowMenu or HideMenu, which use menuToUse.
        InitializeMenu();

        lastInfoIndex = -1;// -1 = never opened
        GetRegistrable<ModelInstantiator>(ref modelInstantiator);
        GetRegistrable<LayersManager>(ref layersManager);
    }

    void Update() {
    }

    public void GoToPanel(int panelIndex, bool overrideAppearance = false) {
        Debug.Log("GoToPanel " + panelIndex + " " + overrideAppearance);
        // Stopping the old WaitForPanel does not stop a GoToPanelCoroutine it already started, so
        // isChangingPanel is still cleared when that one ends.
        if (waitForPanelCoroutine != null) {
            StopCoroutine(waitForPanelCoroutine);
        }

        waitForPanelCoroutine = WaitForPanel(panelIndex, overrideAppearance);
        StartCoroutine(waitForPanelCoroutine);
    }

    IEnumerator WaitForPanel(int panelIndex, bool overrideAppearance = false) {
        Debug.Log("WaitForPanelCoroutine " + panelIndex + " " + overrideAppearance);
        if (panelIndex >= panels.Length) {
            Debug.LogError("No Panel Attached to that index");
        }

        // Waits for any panel change in progress to finish, then takes the lock itself.
        while (isChangingPanel) {
            yield return null;
        }

        isChangingPanel = true;

        StartCoroutine(GoToPanelCoroutine(panelIndex, overrideAppearance));

        while (isChangingPanel) {
            yield return null;
        }

        // If currentIndex does not match the requested panel once the change finishes, the request
        // is made again through GoToPanel.
        if (currentIndex != panelIndex) {
            GoToPanel(panelIndex, overrideAppearance);
        }
    }

    public void ShowPanelAndElements(GameObject targetPanel, bool[] indexesToSkip = null, bool overrideAppearance = false) {
        Debug.Log("ShowPanelAndElements");
        // A call made while another show or hide is running is dropped, not queued;
        // GoToPanelCoroutine waits on isTransitioning for this reason.
        if (isTransitioning) {
            return;
        }

        isTransitioning = true;
        Debug.Log("Showing panel " + targetPanel.name);
        StartCoroutine(ShowPanelAndElementsCoroutine(targetPanel, indexesToSkip, overrideAppearance));
    }

    public void HidePanelAndElements(GameObject targetPanel) {
        Debug.Log("HidePanelAndElements");
        if (isTransitioning) {
            return;
        }

        isTransitioning = true;
        Debug.Log("Hiding panel " + targetPanel.name);
        StartCoroutine(HidePanelAndElementsCoroutine(targetPanel));
    }

    // direct functions

    public void ShowPanel(int targetPanelIndex) {
        Debug.Log("ShowPanel");
        ShowPanel(panels[targetPanelIndex]);
    }

    public void ShowPanel(GameObject targetPanel) {
        Debug.Log("Showpanel ( TargetPanelGameObject )");
        CanvasGroup currentCanvasGroup = targetPanel.GetComponent<CanvasGroup>();

        // if the panel doesnt have canvasgroup it doesnt have alpha or interactibllity anyway
        if (currentCanvasGroup == null) {
            return;
        }

        if (currentCanvasGroup.alpha == 1) {
            return;
        }

        // Example with transitionDuration 0.5: a panel at alpha 0.3 is reset to 0 and fades to 1
        // over 0.5 s, then becomes interactable; a panel already at 1 is left untouched.
        currentCanvasGroup.alpha = 0;

        LeanTween.alphaCanvas(currentCanvasGroup, 1, transitionDuration);

        StartCoroutine(FinishPanelShowingCoroutine(true, currentCanvasGroup));
    }

    public void HidePanel(int targetPanelIndex) {
        Debug.Log("HidePanel");
        HidePanel(panels[targetPanelIndex]);
    }

    public void HidePanel(GameObject targetPanel) {
        Debug.Log("HidePanelOverride");
        CanvasGroup currentCanvasGroup = targetPanel.GetComponent<CanvasGroup>();

        // if the panel doesnt have canvasgroup it doesnt have alpha or interactibllity anyway
        if (currentCanvasGroup == null) {
            return;
        }

        if (currentCanvasGroup.alpha == 0) {
            return;
        }

        // The panel is forced to full alpha, fades to 0, and stops taking input and blocking
        // raycasts only after the fade.
        currentCanvasGroup.alpha = 1;
        
        LeanTween.alphaCanvas(currentCanvasGroup, 0, transitionDuration);

        StartCoroutine(FinishPanelShowingCoroutine(false, currentCanvasGroup));
    }

    // to element
    public void ShowElement(GameObject targetElement) {
        RectTransform currentRect = targetElement.GetComponent<RectTransform>();

        // if the element doesnt have rect its not supported
        if (currentRect == null) {
            return;
        }

        // Tweens the rect's size toward 1 x 1 with ease-in-out-quart; HideElement shrinks it to 0
        // x 0.
        LeanTween.size(currentRect, Vector2.one, transitionDuration).setEaseInOutQuart();
    }

    public void HideElement(GameObject targetElement) {
        RectTransform currentRect = targetElement.GetComponent<RectTransform>();

        // if the element doesnt have rect its not supported
        if (currentRect == null) {
            return;
        }

        LeanTween.size(currentRect, Vector2.zero, transitionDuration).setEaseInOutQuart();
    }

    // Models
    public void ClearInfoAndModels() {
        modelInstantiator.ClearModels();
        CloseInfoWindow();
        // Reset here as well because CloseInfoWindow returns early, without resetting it, when the
        // window is already closed.
        lastInfoIndex = -1;
    }

    /// <summary>
    /// Turning a toggle off closes the info window only once every toggle is off; while another
    /// toggle is on, its ShowInfo swaps the window's content.
    /// </summary>
    public void TouchedModelToggle(Toggle toggle) {
        if (toggle.isOn) {
            lastToggle = toggle;
            TouchedModel(toggle.GetComponent<ToggleIndexIndicator>().index);
        } else {
            if (layersManager.AreAllTogglesOff()) {
                CloseInfoWindow(false);
            }
        }
    }

    public void TouchedModel(int targetIndex) {

       // Touching the model whose info is already shown does nothing, so the window is not faded
       // out and back in.
       if (targetIndex == lastInfoIndex) {
            return;
        }

        // A null prefab slot still shows its info entry; an empty infoTexts array shows only the
        // model.
        if (modelInstantiator.modelPrefabs[targetIndex] != null) {
            modelInstantiator.GoToModel(targetIndex);
        }

        if (infoTexts.Length > 0) {
            ShowInfo(targetIndex);
        }
    }

    // Info
    public void ShowInfo(int textIndex) {
        // Requests made while the info content is changing are dropped.
        if (isTextTransitioning) {
            return;
        }

        isTextTransitioning = true;
        StartCoroutine(ShowInfoCoroutine(textIndex));
    }

    public void OpenInfoWindow() {
        // The isInfoWindowOpen flag makes repeated opens and closes no-ops, so each fade runs
        // once.
        if (isInfoWindowOpen) {
            return;
        }

        isInfoWindowOpen = true;
        ShowPanel(infoTextContainer);
    }

    public void CloseInfoWindow(bool isButton = false) {
        if (!isInfoWindowOpen) {
            return;
        }

        isInfoWindowOpen = false;
        HidePanel(infoTextContainer);

        if (isButton) {
            // With isButton true the last touched toggle is unticked, so lastToggle must have been
            // set by TouchedModelToggle beforehand.
            lastToggle.isOn = false;
        }

        lastInfoIndex = -1;
    }

    public void HideReposition() {
        repositionButton.SetActive(false);
        repositionSeparator.SetActive(false);
        scaleButton.SetActive(false);
    }

    public void BackToExperienceButton() {
        // LoadSceneMode.Single closes the scenes currently loaded and replaces them with the
        // Welcome scene.
        SceneManager.LoadScene("Welcome", LoadSceneMode.Single);
    }

    public void SetLayerTitle(int targetIndex) {
        // targetIndex must be valid for both layerSprites and layerTitles; titles go only to
        // whichever of the two Text objects is active, and the title string doubles as the
        // LocalizedText key.
        layerImage.sprite = layerSprites[targetIndex];

        if (layerTitle.isActiveAndEnabled) {
            layerTitle.text = layerTitles[targetIndex];
            layerTitle.GetComponent<LocalizedText>().key = layerTitles[targetIndex];
            layerTitle.GetComponent<LocalizedText>().RefreshLocalizedText();
        }

        if (layerTitleIphone.isActiveAndEnabled) {
            layerTitleIphone.text = layerTitles[targetIndex];
            layerTitleIphone.GetComponent<LocalizedText>().key = layerTitles[targetIndex];
            layerTitleIphone.GetComponent<LocalizedText>().RefreshLocalizedText();
        }
    }

    public void NextLayerButton() {
        if (isChangingLayer) {
            return;
        }

        isChangingLayer = true;

        // Indices wrap around: with three layers, moving next from 2 gives 0 and moving back from
        // 0 gives 2.
        int newLayer = layersManager.currentLayerIndex + 1;

        if (newLayer >= layersManager.layersPlane.Length) {
            layersManager.GoToLayer(0);
        } else {
            layersManager.GoToLayer(newLayer);
        }
        // The lock is released by LayerTransitionCoroutine after transitionDuration * 2 + 0.1 s,
        // 1.1 s with the default 0.5.
        StartCoroutine(LayerTransitionCoroutine());
    }

    public void PreviousLayerButton() {
        if (isChangingLayer) {
            return;
        }

        isChangingLayer = true;


        int newLayer = layersManager.currentLayerIndex - 1;

        if (newLayer < 0) {
            layersManager.GoToLayer(layersManager.layersPlane.Length-1);
        } else {
            layersManager.GoToLayer(newLayer);
        }

        StartCoroutine(LayerTransitionCoroutine());
    }

    IEnumerator LayerTransitionCoroutine() {
        yield return new WaitForSeconds ((transitionDuration*2)+.1f);
        isChangingLayer = false;
    }

    public void ShowLayerIntro(int layerIndex) {
        if (isLayerIntroTransitioning) {
            return;
        }

        isLayerIntroTransitioning = true;

        StartCoroutine(ShowLayerIntroCoroutine(layerIndex));
    }

    public void OpenLayerIntro() {
        if (isLayerIntroOpen) {
            return;
        }

        isLayerIntroOpen = true;
        ShowPanel(infoTextContainer);
    }

    public void CloseLayerIntro() {
        if (!isLayerIntroOpen) {
            return;
        }

        isLayerIntroOpen = false;
        HidePanel(infoTextContainer);
    }

    IEnumerator ShowLayerIntroCoroutine(int layerIndex) {        
       // An open intro is faded out and that fade awaited before the text changes, so the swap is
       // not seen on a visible box.
       if (isLayerIntroOpen) {
            CloseLayerIntro();
            yield return new WaitForSeconds (transitionDuration);
        }

        // A null entry leaves the old text and keeps the box closed; the lock is released either
        // way.
        if (layerIntroTexts[layerIndex] != null) {
            layerIntroText.text = layerIntroTexts[layerIndex];
            layerIntroText.GetComponent<LocalizedText>().key = layerIntroTexts[layerIndex];
            layerIntroText.GetComponent<LocalizedText>().RefreshLocalizedText();
        }

       if (layerIntroTexts[layerIndex] != null) {
            OpenLayerIntro();
            yield return new WaitForSeconds (transitionDuration);
        }

        isLayerIntroTransitioning = false;
    }

    // Coroutines
    IEnumerator GoToPanelCoroutine(int panelIndex, bool overrideAppearance) {
        // Starting a hide while another show or hide runs would be dropped by
        // HidePanelAndElements, so the coroutine waits for isTransitioning to clear first.
        Debug.Log("GoToPanelCoroutine");
        // wait for the current panel to finish transitioning
        while (isTransitioning) {
            yield return null;
        }

        //hide the current panel and elements
        if (currentIndex != 100) {
            HidePanelAndElements(panels[currentIndex]);
        }

        // Updated before the new panel shows; WaitForPanel compares it with the request once
        // isChangingPanel clears.
        currentIndex = panelIndex;

        // The extra 0.1 s covers HidePanelAndElementsCoroutine, which clears isTransitioning one
        // frame after its own transitionDuration wait; without it ShowPanelAndElements could find
        // the lock still held and return without showing the panel.
        yield return new WaitForSeconds(transitionDuration + .1f);

        // show the next panel
        ShowPanelAndElements(panels[panelIndex], null, overrideAppearance);
        // Cleared as soon as the show starts, not when it ends; a following change still waits
        // through isTransitioning.
        isChangingPanel = false;
    }

    IEnumerator ShowPanelAndElementsCoroutine(GameObject targetPanel, bool[] indexesToSkip = null, bool overrideAppearance = false) {
        Debug.Log("ShowPanelAndElementsCoroutine");
        // show the panel first :)
        ShowPanel(targetPanel);

        yield return new WaitForSeconds(transitionDuration);

      
        // if the panel is overriding its animated children, skip the loop
        if (!overrideAppearance) {
            // show all childs of the target panel
            for (int i = 0; i < targetPanel.transform.childCount; i++) {
                // Skipped when overrideAppearance is set, leaving children at their current alpha;
                // otherwise each child with a CanvasGroup fades in at once, and ShowPanel ignores
                // children without one.
                ShowPanel(targetPanel.transform.GetChild(i).gameObject);
            }
        }

        isTransitioning = false;
    }

    IEnumerator HidePanelAndElementsCoroutine(GameObject targetPanel) {
        Debug.Log("HidePanelAndElementsCoroutine");
        // hide the panel first
        HidePanel(targetPanel);

        yield return new WaitForSeconds(transitionDuration);

        // for all childs of the target panel, set their interactible to false
        for (int i = 0; i < targetPanel.transform.childCount; i++) {
                // All children are hidden whatever overrideAppearance was when the panel was
                // shown.
                HidePanel(targetPanel.transform.GetChild(i).gameObject);
        }

        yield return null;
        isTransitioning = false;
    }

    IEnumerator ShowInfoCoroutine(int textIndex) {
        Debug.Log("ShowInfoCoroutine");
        // An open window is faded out and that fade awaited before its content is swapped.
        if (isInfoWindowOpen) {
            CloseInfoWindow();
            yield return new WaitForSeconds(transitionDuration);
        }

        // Set before the content changes, so TouchedModel ignores a touch on the same model during
        // the swap.
        lastInfoIndex = textIndex;

        if (infoTexts[textIndex] != null) {
            string textToReplace = infoTexts[textIndex];
            // Turns the two-character sequence backslash n from the inspector string into a real
            // line break; the LocalizedText key keeps the raw string.
            textToReplace = textToReplace.Replace("\\n", "\n");

            infoText.text = textToReplace;
            infoText.GetComponent<LocalizedText>().key = infoTexts[textIndex];
            infoText.GetComponent<LocalizedText>().RefreshLocalizedText();
        }

        if (infoTitles[textIndex] != null) {
            infoTitle.text = infoTitles[textIndex];
            infoTitle.GetComponent<LocalizedText>().key = infoTitles[textIndex];
            infoTitle.GetComponent<LocalizedText>().RefreshLocalizedText();
        }

        if (infoSprites[textIndex] != null) {
            infoImage.sprite = infoSprites[textIndex];
        }

        // Scrolls the info text back to the top; the ScrollRect must sit on infoText's
        // grandparent.
        infoText.transform.parent.parent.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 1);

        // The window opens only when a title exists for this entry.
        if (infoTitles[textIndex] != null) {
            OpenInfoWindow();
            yield return new WaitForSeconds (transitionDuration);
        }

        isTextTransitioning = false;
    }
    /// <summary>
    /// Runs after every ShowPanel and HidePanel; a show followed quickly by a hide leaves two of
    /// these pending on the same group, and the later one sets the final state.
    /// </summary>
    IEnumerator FinishPanelShowingCoroutine(bool isOpening, CanvasGroup currentCanvasGroup) {
        Debug.Log("FinishPanelShowingCoroutine");
        // wait for the panels animation to end before changing its interactibility
        yield return new WaitForSeconds(transitionDuration);

        // set the interactivity
        if (isOpening) {
            currentCanvasGroup.interactable = true;
            currentCanvasGroup.blocksRaycasts = true;
        } else {
            currentCanvasGroup.interactable = false;
            currentCanvasGroup.blocksRaycasts = false;
        }
    }

    void InitializeMenu() {
        // Other platforms fall back to largeMenu.
        switch (Application.platform) {
            case RuntimePlatform.OSXEditor:
                menuToUse = largeMenu;
                break;
            case RuntimePlatform.Android:                
                menuToUse = smallMenu;
                break;
            case RuntimePlatform.IPhonePlayer:
                menuToUse = xMenu;
                break;
            default:
                menuToUse = largeMenu;
                break;
        }
    }

    public void ShowMenu() {
        menuToUse.SetActive(true);
    }

    public void HideMenu() {
        menuToUse.SetActive(false);
    }

    /// <summary>
    /// These handlers take BaseEventData so they can be wired to an EventTrigger; the argument is
    /// unused, and each opens one fixed address in the system browser through Application.OpenURL.
    /// </summary>
    public void OpenFreeFlowingWebsiteWebsite(BaseEventData baseEventData) {
        Application.OpenURL("https://www.conservation-org.example/pages/free-flowing-rivers");
    }

    public void OpenDORTEVANFreshWaterWebsite(BaseEventData baseEventData) {
        Application.OpenURL("https://www.conservation-org.example/initiatives/fresh-water");
    }

    public void OpenSylaLiaWebsite(BaseEventData baseEventData){
        Application.OpenURL("http://www.app-studio.example/");
    }

    public void OpenPrivacyWebsite(BaseEventData baseEventData) {
        Application.OpenURL("https://www.conservation-org.example/pages/privacy-policy");
    }

    public void OpenDORTEVANWebsite(BaseEventData baseEventData) {
        Application.OpenURL("https://www.conservation-org.example");
    }
}
