/*
 * For Simplified or Traditional Chinese system languages, turns off best-fit sizing on this
 * object's Text and enlarges its font. Start needs a scene object named "LocalizationManager" to
 * be present.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CALLAVEL
{
    public class ChineseTextBehaviour : MonoBehaviour
    {

        int defaultTextSize;
        LocalizationManager localizationManager;

        // Use this for initialization
        void Start()
        {
            localizationManager = GameObject.Find("LocalizationManager").GetComponent<LocalizationManager>();
            defaultTextSize = GetComponent<Text>().fontSize;

            if (localizationManager.GetSystemLanguageExtension() == "zh_CN" ||
                localizationManager.GetSystemLanguageExtension() == "zh_TW")
            {
                GetComponent<Text>().resizeTextForBestFit = false;
                // The cast truncates, so a 15-point font becomes 21 and a 13-point font becomes
                // 18; the best-fit maximum is set to twice the original size.
                GetComponent<Text>().fontSize = (int)(defaultTextSize * 1.4);
                GetComponent<Text>().resizeTextMaxSize = defaultTextSize * 2;
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
