/*
 * Keeps one persistent localization store: the first instance becomes the static instance and
 * survives scene loads, and later ones destroy their game object. At Start it picks a file suffix
 * from the device language, reads the matching JSON from StreamingAssets and fills a key-to-text
 * dictionary. It then sets IsReady, whose setter pushes the new text to every LocalizedText in the
 * scene. Lookups return fixed placeholder strings when a key is empty or unknown.
 */
using System.Collections.Generic;
using System.Linq;

using System.IO;
using UnityEngine;

namespace CALLAVEL {
    public class LocalizationManager : MonoBehaviour {
        public static LocalizationManager instance;

        public SystemLanguage DebugSystemLanguage = SystemLanguage.English;

        private Dictionary<string, string> localizedText;
        private bool isReady = false;
        private string missingTextString = "Localized text not found";

        public SystemLanguage GetSystemLanguage() {
            return Application.systemLanguage;
        }

        public string GetSystemLanguageExtension() {
            // Several languages share a file: Spanish and Catalan both map to "es", and Chinese
            // and ChineseSimplified both map to "zh_CN". Any unlisted language falls back to "en",
            // so German loads localizedText_en.json.
            switch (GetSystemLanguage()) {
                case SystemLanguage.Spanish:
                case SystemLanguage.Catalan:
                    return "es";
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    return "zh_CN";
                case SystemLanguage.ChineseTraditional:
                    return "zh_TW";
                case SystemLanguage.French:
                    return "fr";
                default:
                    return "en";
            }            
        }

        void Awake() {
            if (instance == null) {
                instance = this;
            }
            else if (instance != this) {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            LoadLocalizedText("localizedText_" + GetSystemLanguageExtension() + ".json");
        }

        public void LoadLocalizedText(string fileName) {
            localizedText = new Dictionary<string, string>();
            string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
            string dataAsJson = string.Empty;

            // On Android, StreamingAssets sit inside the compressed package, so the file is
            // fetched through WWW and the loop blocks the frame until the fetch finishes.
            if (Application.platform == RuntimePlatform.Android) {
                WWW www = new WWW(filePath);
                while (!www.isDone) {
                    // wait
                }
                dataAsJson = www.text;
                www.Dispose();
            }
            else if (File.Exists(filePath)) {
                dataAsJson = File.ReadAllText(filePath);
            }

            if (!string.IsNullOrEmpty(dataAsJson)) {
                LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

                foreach (LocalizationItem dataItem in loadedData.items) {
                    // Duplicate keys keep the first value read, and later entries with the same
                    // key are skipped.
                    if (!localizedText.Keys.Any(k => k == dataItem.key)) {
                        localizedText.Add(dataItem.key, dataItem.value);
                    }
                }
            }

            // This is set even when no file was found, which leaves an empty dictionary so every
            // lookup returns the missing-text string.
            IsReady = true;
        }

        public string GetLocalizedValue(string key) {
            string result = missingTextString;
            // A null key passes this check and reaches ContainsKey, which throws
            // ArgumentNullException once the dictionary exists.
            if (key!=string.Empty) {
                if (localizedText != null && localizedText.ContainsKey(key)) {
                    result = localizedText[key];
                }
            }
            else result = "No localization key found";

            return result;
        }

        public bool IsReady {
            get {
                return isReady;
            }
            set {
                isReady = value;
                RefreshLocalizedTexts();
            }
        }

        void RefreshLocalizedTexts(){
            var locElements = FindObjectsOfType<LocalizedText>();

            foreach (var item in locElements)
            {
                item.RefreshLocalizedText();
            }
        }
    }
}
