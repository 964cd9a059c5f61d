/*
 * At Start, once localization is ready, sets the Image sprite to the entry in Images at the system
 * language's index in Locales.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedImage : MonoBehaviour {

    public Sprite[] Images;
    public SystemLanguage[] Locales;

    void Start () {
        RefreshLocalizedImage();
    }

    private void RefreshLocalizedImage() {
        if (!CALLAVEL.LocalizationManager.instance.IsReady) {
            return;
        }

        // IndexOf yields -1 for an unlisted language, which Max turns into 0, so the first sprite
        // is the fallback.
        var localeIndex = Math.Max(Array.IndexOf(Locales, CALLAVEL.LocalizationManager.instance.GetSystemLanguage()), 0);

        GetComponent<Image>().sprite = Images[localeIndex];
    }
}
