/*
 * App-level state machine over the full-screen UI layers. Start builds the list of nine lifecycle
 * layers, turns off the plane visualizer and the hamburger, clears the tutorial flag and enters
 * LOADING. Every state change hides those nine layers and then shows the one for the new state.
 * Entering IN_GAME shows the hamburger and story layers and starts the story only when
 * HasToRestart is set. GoToChangePosition clears the flag so a return from repositioning keeps the
 * story's progress. Restart sets the flag again and wipes stored preferences.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class UIGlobalLayerScript : MonoBehaviour
    {
        public LoadingScript loadingLayerScript;
        public AboutLayerScript aboutLayerScript;
        public CameraLayerScript cameraLayerScript;
        public SurfaceLayerScript surfaceLayerScript;
        public DistanceLayerScript distanceLayerScript;
        public MovingLayerScript movingLayerScript;
        public LookingForSurfaceLayerScript lookingForSurfaceLayerScript;
        public PositioningLayerScript positioningLayerScript;
        public HamburguerLayerScript hamburguerLayerScript;
        public InGameLayerScript inGameLayerScript;
        public StoryLayerScript storyLayerScript;
        public YourCollectionScript yourCollectionScript;
        public MenuLayerScript menuLayerScript;
        public CustomARPlaneVisualizer arPlaneVisualizer;
        public MusicManagerScript musicManagerScript;
        public MainObjectScript mainObjectScript;

        /// <summary>
        /// Only these nine layers are hidden on a state change. The hamburger, collection and menu
        /// layers are handled separately.
        /// </summary>
        private List<MonoBehaviour> lifecycleLayers;

        private AppLifecycleState currentAppLifecycleState;

        /// <summary>
        /// Decides whether entering IN_GAME calls StartStory; it stays set until GoToChangePosition
        /// clears it.
        /// </summary>
        public bool HasToRestart = true;

        private void Start()
        {
            lifecycleLayers = new List<MonoBehaviour>();
            lifecycleLayers.Add(loadingLayerScript);
            lifecycleLayers.Add(aboutLayerScript);
            lifecycleLayers.Add(cameraLayerScript);
            lifecycleLayers.Add(surfaceLayerScript);
            lifecycleLayers.Add(distanceLayerScript);
            lifecycleLayers.Add(movingLayerScript);
            lifecycleLayers.Add(lookingForSurfaceLayerScript);
            lifecycleLayers.Add(positioningLayerScript);
            lifecycleLayers.Add(storyLayerScript);

            arPlaneVisualizer.Disable();
            hamburguerLayerScript.Hide();

            GlobalVariables.IS_ON_TUTORIAL = false;
            HasToRestart = true;

            // The layer list must exist before this call, because every state change begins by
            // hiding its members.
            ChangeAppLifecycleState(AppLifecycleState.LOADING);
        }

        public void ChangeAppLifecycleState(AppLifecycleState newAppLifecycleState)
        {
            currentAppLifecycleState = newAppLifecycleState;

            // Hides before showing, so only the new state's layer among the nine stays active; the
            // hamburger, collection and menu layers are untouched.
            HideAllLifecycleLayers();
            switch (currentAppLifecycleState)
            {
                case AppLifecycleState.LOADING:
                    ShowLoadingLayer();
                    break;
                case AppLifecycleState.ABOUT:
                    ShowAboutLayer();
                    break;
                case AppLifecycleState.CAMERA_INFO:
                    cameraLayerScript.Show();
                    break;
                case AppLifecycleState.SURFACE_INFO:
                    surfaceLayerScript.Show();
                    break;
                case AppLifecycleState.DISTANCE_INFO:
                    distanceLayerScript.Show();
                    break;
                case AppLifecycleState.MOVING_INFO:
                    movingLayerScript.Show();
                    break;
                case AppLifecycleState.DETECTING_SURFACE:
                    ShowDetectingSurfaceLayer();
                    break;
                case AppLifecycleState.POSITIONING:
                    ShowPositioningLayer();
                    break;
                case AppLifecycleState.IN_GAME:
                    ShowLifecycleInGameLayer();
                    break;
            }
        }

        public void OpenMenuTapped(BaseEventData eventData)
        {
            if (GlobalVariables.IS_ON_TUTORIAL)
            {
                return;  // Opening the menu is not allowed while in the tutorial
            }

            // The menu toggles only while in game.
            if (currentAppLifecycleState == AppLifecycleState.IN_GAME)
            {
                menuLayerScript.Toggle();
            }
        }

        public void GoToChangePosition()
        {
            // False keeps the current story running when positioning finishes and IN_GAME is
            // entered again.
            HasToRestart = false;
            ChangeAppLifecycleState(AppLifecycleState.POSITIONING);
        }

        public void Restart()
        {
            GlobalVariables.HAS_FINISHED_CANOE = false;
            HasToRestart = true;
            // Deleting all prefs also removes has_completed_tutorial, written by TutorialStep.
            PlayerPrefs.DeleteAll(); // Mind! this resets de value of 'Tutorial'
            // Goes straight to IN_GAME without loading or positioning; with HasToRestart set, the
            // story starts over.
            ChangeAppLifecycleState(AppLifecycleState.IN_GAME);
        }

        private void HideAllLifecycleLayers()
        {
            foreach(MonoBehaviour lifecycleLayer in lifecycleLayers)
            {
                // Deactivates each layer's GameObject directly rather than through its own Hide
                // method.
                lifecycleLayer.gameObject.SetActive(false);
            }
        }

        private void ShowLoadingLayer()
        {
            AnalyticsScript.LogEvent("LoadingScreen");
            loadingLayerScript.Show();
        }

        public void StartDetectingSurface()
        {
            musicManagerScript.PlayGreatPlainsPart1();

            mainObjectScript.Hide();
            ChangeAppLifecycleState(AppLifecycleState.DETECTING_SURFACE);
        }

        private void ShowAboutLayer()
        {
            AnalyticsScript.LogEvent("AboutScreen");
            aboutLayerScript.Show();
        }

        private void ShowDetectingSurfaceLayer()
        {
            AnalyticsScript.LogEvent("DetectingSurfaceScreen");
            if (arPlaneVisualizer != null)
            {
                arPlaneVisualizer.Enable();
            }
            lookingForSurfaceLayerScript.Show();
        }

        private void ShowPositioningLayer()
        {
            AnalyticsScript.LogEvent("PositioningScreen");
            // The object is set up flat before the positioning layer is shown.
            mainObjectScript.InitAsFlat();

            positioningLayerScript.gameObject.SetActive(true);
        }

        private void ShowLifecycleInGameLayer()
        {
            arPlaneVisualizer.Disable();
            mainObjectScript.StopPositioning();

            musicManagerScript.ChangeVolume(0.02f, 2f);

            hamburguerLayerScript.Show();
            storyLayerScript.Show();

            // False only after GoToChangePosition, so repositioning resumes the story instead of
            // restarting it.
            if (HasToRestart)
            {
                storyLayerScript.StartStory();
            }
        }
    }
}
