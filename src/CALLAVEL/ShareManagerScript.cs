/*
 * Builds a share message from localized text and a store link, Android getting one link and every
 * other platform the other. It then opens the native share sheet through NativeShare with a fixed
 * image address and a localized subject.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class ShareManagerScript : MonoBehaviour
    {

        public void Share()
        {
            string appUrl = (Application.platform == RuntimePlatform.Android) ? "https://play.google.com/store/apps/details?id=org.example.FreeRiver" : "https://itunes.apple.com/us/app/free-rivers/id0000000000?ls=1&mt=8";
            // Both strings come from the LocalizationManager singleton under the keys "share_text"
            // and "share_subject".
            string shareText = LocalizationManager.instance.GetLocalizedValue("share_text") + appUrl;
            string image = "https://cdn.example/photos/15334/images/original/share-image.jpg";
            string subject = LocalizationManager.instance.GetLocalizedValue("share_subject");

            NativeShare.Share(shareText, image, null, subject, "text/plain", false, "Select sharing app");
        }
    }
}
