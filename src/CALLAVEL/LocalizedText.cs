/*
 * Writes the localized value for its key into a UI Text, or else a TextMesh. It does this at Start
 * and whenever LocalizationManager sets IsReady.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CALLAVEL {
    public class LocalizedText : MonoBehaviour {
        public string key;
        public bool disableBestFit = false;

        void Start() {
            RefreshLocalizedText();            
        }

        public void RefreshLocalizedText() {
            var textComp = GetComponent<Text>();

            if (textComp != null) {
                textComp.text = LocalizationManager.instance.GetLocalizedValue(key);

                // Best fit is switched off only for the Chinese files when disableBestFit is set,
                // and nothing here switches it back on.
                if (((LocalizationManager.instance.GetSystemLanguageExtension() == "zh_CN") ||
                    (LocalizationManager.instance.GetSystemLanguageExtension() == "zh_TW")) &&
                    disableBestFit) {
                    textComp.resizeTextForBestFit = false;
                }
            } else {
                var textMeshComp = GetComponent<TextMesh>();
                textMeshComp.text = LocalizationManager.instance.GetLocalizedValue(key);
            }
        }        
    }
}
