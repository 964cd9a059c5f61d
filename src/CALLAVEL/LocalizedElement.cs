/*
 * Resolves its key through the shared LocalizationManager instance on every call.
 */
using UnityEngine;

namespace CALLAVEL {
    public class LocalizedElement : MonoBehaviour {
        public string key;
       
        public string GetLocalizedText() {
            return LocalizationManager.instance.GetLocalizedValue(key);
        }
    }
}
