/*
 * Sets up the scene at launch for the running platform. Start picks a device profile, which
 * activates one UI layer and points the offscreen indicator at it, turns on the markers, water,
 * terrain, vegetation and climate objects, and randomly thins out tagged trees by a ratio set for
 * that profile. Start then hides the in-game layer of the chosen UI, switches between the AR root
 * and an editor camera, and restarts the AR controller. The profile methods fill the
 * GlobalLayerScript, Generation and HAS_ANIMATIONS fields, and Start reads GlobalLayerScript after
 * the profile has run.
 */
using Greyman;
namespace CALLAVEL
{
    using System;
    using System.Linq;
    using UnityARInterface;
    using UnityEngine;

    /// <summary>
    /// Class that manages all the game launch 
    /// </summary>
    /// <seealso cref="UnityEngine.MonoBehaviour" />
    public class LaunchManagerScript : MonoBehaviour
    {
        public GameObject UIGlobalLayer_iPad;
        public GameObject UIGlobalLayer_iPhone;
        public GameObject UIGlobalLayer_iPhoneX;
        public GameObject Markers;
        public GameObject Water;
        public GameObject Terreno_Final;
        public GameObject Vegetation;
        public GameObject ClimaHigh;
        public GameObject ClimaLow;
        public GameObject Clima;
        /// <summary>
        /// Extra objects that the iPad and iPhoneX profiles switch on and the lower-end profiles
        /// switch off; null entries are skipped.
        /// </summary>
        public GameObject[] GameObjectsToActivate;

        public Light mainLight;
        public GameObject[] climas;
        public UIGlobalLayerScript GlobalLayerScript;
        /// <summary>
        /// Every profile method sets this to false.
        /// </summary>
        public bool HAS_ANIMATIONS;
        public string Generation;

        public void Start()
        {
            // Only the macOS editor and Android get a profile here; on iPhone and other platforms
            // no profile runs, and GlobalLayerScript, used just below, keeps its inspector value.
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                    InitAsiPhoneX();
                    break;
                case RuntimePlatform.Android:
                    InitAsiPhone7OrLess();
                    break;
                case RuntimePlatform.IPhonePlayer:
                    break;
            }

            // hide the runtime layer
            GlobalLayerScript.inGameLayerScript.Hide();

            // This lookup happens before any deactivation because GameObject.Find returns only
            // active objects, so AR Root could not be found this way once it is off.
            GameObject arRoot = GameObject.Find("AR Root");
            // In the editor, or when Android testing is flagged, the AR hierarchy is turned off
            // and the editor camera is used; GameObject.Find only reaches EditorCamera if it is
            // already active.
            if (Application.platform == RuntimePlatform.OSXEditor || GlobalVariables.WE_ARE_TESTING_ANDROID)
            {
                arRoot.SetActive(false);
                GameObject.Find("EditorCamera").SetActive(true);
            }
            else
            {
                arRoot.SetActive(true);
                GameObject.Find("EditorCamera").SetActive(false);

                // On device, the camera's clip range is set to 0.5 to 800 units.
                GameObject.Find("Main Camera").GetComponent<Camera>().nearClipPlane = 0.5f;
                GameObject.Find("Main Camera").GetComponent<Camera>().farClipPlane = 800;
            }

            // Turning the component off and then on makes Unity run its OnDisable and then its
            // OnEnable, so it starts again with the objects set up above.
            arRoot.GetComponent<ARController>().enabled = false;
            arRoot.GetComponent<ARController>().enabled = true;
        }

        private void InitAsiPad()
        {
            Generation = "iPad";
            HAS_ANIMATIONS = false;
            GlobalLayerScript = this.UIGlobalLayer_iPad.GetComponent<UIGlobalLayerScript>();
            GameObject.Find("OffscreenManager").GetComponent<OffScreenIndicator>().ChangeCanvas(UIGlobalLayer_iPad);
            UIGlobalLayer_iPad.SetActive(true);
            UIGlobalLayer_iPhone.SetActive(false);
            UIGlobalLayer_iPhoneX.SetActive(false);

            // Every profile picks ClimaLow, yet every entry in climas is still activated below.
            Clima = ClimaLow;

            ActivateGameObjects();

            Markers.SetActive(true);
            Water.SetActive(true);
            Terreno_Final.SetActive(true);
            Vegetation.SetActive(true);

            foreach (var clima in climas)
            {
                clima.SetActive(true);
            }

            // Hides about 30 percent of each tagged tree kind; the lower-end profiles hide 75
            // percent.
            RemoveTrees("Tree", 0.3f);
            RemoveTrees("Aveto", 0.3f);
            RemoveTrees("Palm", 0.3f);
        }

        private void ActivateGameObjects()
        {
            foreach (var item in GameObjectsToActivate)
            {
                if (item != null)
                    item.SetActive(true);
            }
        }

        private void DeactivateGameObjects()
        {
            foreach (var item in GameObjectsToActivate)
            {
                if (item != null)
                    item.SetActive(false);
            }
        }

        /// <summary>
        /// Works like the iPad profile, but thins trees more heavily and switches the extra objects
        /// off at the end.
        /// </summary>
        private void InitAsiPad5OrLess()
        {
            Generation = "iPad5";
            HAS_ANIMATIONS = false;
            GlobalLayerScript = this.UIGlobalLayer_iPad.GetComponent<UIGlobalLayerScript>();
            GameObject.Find("OffscreenManager").GetComponent<OffScreenIndicator>().ChangeCanvas(UIGlobalLayer_iPad);
            UIGlobalLayer_iPad.SetActive(true);
            UIGlobalLayer_iPhoneX.SetActive(false);
            UIGlobalLayer_iPhone.SetActive(false);

            Clima = ClimaLow;

            Markers.SetActive(true);
            Water.SetActive(true);
            Terreno_Final.SetActive(true);
            Vegetation.SetActive(true);

            foreach (var clima in climas)
            {
                clima.SetActive(true);
            }

            RemoveTrees("Tree", 0.75f);
            RemoveTrees("Aveto", 0.75f);
            RemoveTrees("Palm", 0.75f);
            DeactivateGameObjects();
        }

        private void InitAsiPhoneX()
        {
            Generation = "iPhoneX";
            HAS_ANIMATIONS = false;
            GlobalLayerScript = this.UIGlobalLayer_iPhoneX.GetComponent<UIGlobalLayerScript>();
            GameObject.Find("OffscreenManager").GetComponent<OffScreenIndicator>().ChangeCanvas(UIGlobalLayer_iPhoneX);
            UIGlobalLayer_iPad.SetActive(false);
            UIGlobalLayer_iPhone.SetActive(false);
            UIGlobalLayer_iPhoneX.SetActive(true);

            Clima = ClimaLow;

            Markers.SetActive(true);
            Water.SetActive(true);
            ActivateGameObjects();
            Terreno_Final.SetActive(true);
            Vegetation.SetActive(true);

            foreach (var clima in climas)
            {
                clima.SetActive(true);
            }

            RemoveTrees("Tree", 0.3f);
            RemoveTrees("Aveto", 0.3f);
            RemoveTrees("Palm", 0.3f);
        }

        private void InitAsiPhone7OrLess()
        {
            Generation = "iPhone7";
            HAS_ANIMATIONS = false;
            GlobalLayerScript = this.UIGlobalLayer_iPhone.GetComponent<UIGlobalLayerScript>();
            GameObject.Find("OffscreenManager").GetComponent<OffScreenIndicator>().ChangeCanvas(UIGlobalLayer_iPhone);
            UIGlobalLayer_iPad.SetActive(false);
            UIGlobalLayer_iPhoneX.SetActive(false);
            UIGlobalLayer_iPhone.SetActive(true);

            Clima = ClimaLow;

            Markers.SetActive(true);
            Water.SetActive(true);
            Terreno_Final.SetActive(true);
            Vegetation.SetActive(true);

            foreach (var clima in climas)
            {
                clima.SetActive(true);
            }

            RemoveTrees("Tree", 0.75f);
            RemoveTrees("Aveto", 0.75f);
            RemoveTrees("Palm", 0.75f);
            DeactivateGameObjects();
        }

        /// <summary>
        /// Shuffles the active objects with the tag by sorting them on random keys, then
        /// deactivates the first entries, with the count rounded up. For example, 10 trees at 0.75
        /// give a bound of 7.5, so i runs from 0 to 7 and 8 trees are hidden, while 0.3 gives 3.0
        /// and hides 3. If no objects have the tag, the loop does not run.
        /// </summary>
        private void RemoveTrees(string treeTag, float ratio)
        {
            var allGameObjects = GameObject.FindGameObjectsWithTag(treeTag);

            var rnd = new System.Random();
            GameObject[] randomGameObjects = allGameObjects.OrderBy(x => rnd.Next()).ToArray();
            var total = allGameObjects.Count();

            for (int i = 0; i < (total * ratio); i++)
            {
                randomGameObjects[i].SetActive(false);
            }
        }

        /// <summary>
        /// Returns howMany values from Min inclusive to Max exclusive; with both defaults at 0,
        /// every entry is 0.
        /// </summary>
        private int[] GetArrayOfRandomIntegers(int howMany, int Min = 0, int Max = 0)
        {
            var randNum = new System.Random();
            return Enumerable.Repeat(0, howMany).Select(i => randNum.Next(Min, Max)).ToArray();
        }

        /// <summary>
        /// Turns each Tree-tagged object about its up axis by a whole number of degrees from 0 to
        /// 179 and scales it by a factor from 0.8 to 1.1.
        /// </summary>
        private void RandomizeTrees()
        {
            var allTrees = GameObject.FindGameObjectsWithTag("Tree");
            foreach (var item in allTrees)
            {
                item.transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 180));
                item.transform.localScale = item.transform.localScale * UnityEngine.Random.Range(0.8f, 1.1f);
            }
        }
    }
}
