/*
 * Drives the scanning step: each entry shows UI panel 1, triggers the hint animations and turns on
 * the particle objects, and each exit turns the particles off again. The first entry also starts a
 * one-second coroutine that sets hasStarted on arCoreController. Scanning ends through
 * FinishScanning, which Start hooks to the registry's registeredObject event and the F key also
 * calls. It reads arSwitchManager's detection flags to pick the next state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleARCore.Examples.HelloAR;

namespace GoogleARCore {

    public class ScanningState : GameState {

        IEnumerator currentCoroutine;

        UIManager uiManager;
        ObjectRegistryManager objectRegistryManager;
        UnityARCameraManagerFreeRivers arCameraManager;
        
        [SerializeField] ARCoreMainController arCoreController;
        ARSwitchManager arSwitchManager;

        [SerializeField] GameObject[] particleObjects;
        [SerializeField] GameObject[] hints;
        [SerializeField] Animator hintAnim;
        [SerializeField] Animator hintAnimeIphoneX;
        [SerializeField] float hintDuration = 4;
        bool isHinting;
        bool arInitialized = false;

        void Start() {
            // The managers are fetched in Start, so EnterState, which uses uiManager, relies on
            // Start having run first.
            GetRegistrable<ARSwitchManager>(ref arSwitchManager);
           GetRegistrable<UIManager>(ref uiManager);
           GetRegistrable<ObjectRegistryManager>(ref objectRegistryManager);
           objectRegistryManager.registeredObject.AddListener(FinishScanning);


        }

        void Update () {
            // Keyboard shortcut that ends scanning without waiting for the registry event.
            if (Input.GetKeyDown (KeyCode.F)) {
                FinishScanning ();
            } 


        }

        public override void EnterState() {
            base.EnterState();

            isHinting = true;

            // arInitialized is set right after the coroutine starts, so re-entries never start a
            // second one, while hasStarted is still set a second later.
            if (!arInitialized)
            {
                StartCoroutine(ARCoreStartCoroutine());
                arInitialized = true;
            } 
            Debug.Log("Entered scanning state");
            uiManager.GoToPanel(1, true);

                // Each hint animator gets the trigger only if it is active, so whichever of the
                // two is shown receives it.
                if (hintAnim.isActiveAndEnabled) {
                    hintAnim.SetTrigger ("StartHints");
                }
                if (hintAnimeIphoneX.isActiveAndEnabled) {
                    hintAnimeIphoneX.SetTrigger ("StartHints");
                }

            for (int i = 0; i < particleObjects.Length; i++) {
                if (particleObjects[i] != null) {
                    particleObjects[i].SetActive (true);
                }
            }
        }

        IEnumerator ARCoreStartCoroutine()
        {
            yield return new WaitForSeconds(1); // hack to give it enough time to startup somehow
            arCoreController.hasStarted = true;
        }

        public override void ExitState() {
            base.ExitState();

            if (currentCoroutine != null) {
                StopCoroutine(currentCoroutine);
            }

            for (int i = 0; i < particleObjects.Length; i++) {
                if (particleObjects[i] != null) {
                    particleObjects[i].SetActive (false);
                }
            }
        }

        public override void ResetState() {
            base.ResetState();
        }

        public void FinishScanning() {

            isHinting = false;
            
            // A detected plane takes precedence over a detected image; with neither detected the
            // call does nothing and scanning continues.
            if (arSwitchManager.hasDetectedPlane) {
                Toolbox.Instance.GetToolboxComponent<AppManager>().GoToNextState();
            } else if (arSwitchManager.hasDetectedImage) {
                Toolbox.Instance.GetToolboxComponent<AppManager>().GoToState(GameStates.Positioning);
            }
        }

    }
}
