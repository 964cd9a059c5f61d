/*
 * Classifies the device into a DeviceScreen in Awake, before subclasses read currentDeviceScreen
 * in their Start.
 */
using UnityEngine;

public class ResponsiveController : MonoBehaviour {

    protected DeviceScreen currentDeviceScreen;

    void Awake() {
        switch (Application.platform) {
            case RuntimePlatform.OSXEditor:
                currentDeviceScreen = DeviceScreen.IPAD;
                break;
            case RuntimePlatform.Android:                
                // Both dimensions must exceed the threshold: 2560 x 1440 gives PIXELXL, while 1280
                // x 720, or 1440 x 2560 in portrait, gives IPHONE.
                if (Screen.width > 1900 && Screen.height > 1060) {
                    currentDeviceScreen = DeviceScreen.PIXELXL;
                } else {
                    currentDeviceScreen = DeviceScreen.IPHONE;
                }
                break;
            case RuntimePlatform.IPhonePlayer:
                // On the iOS player no case assigns the field, so it keeps its default, IPAD, the
                // enum's first member.
                break;
            default:
                currentDeviceScreen = DeviceScreen.IPAD;
                break;
        }
    }

    protected enum DeviceScreen {
        IPAD,
        IPHONE,
        IPHONEX,
        PIXELXL
    }
}
