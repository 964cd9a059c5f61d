/*
 * Activates at most one of four device-specific objects, chosen from the DeviceScreen the base
 * class computed in Awake; unassigned slots are skipped.
 */
using UnityEngine;

public class ResponsiveObjectController : ResponsiveController {

    public GameObject ipadObject;
    public GameObject iphoneObject;
    public GameObject iphoneXObject;
    public GameObject pixelXLObject;

    void Start() {

        // set everything to false and individually activate
        if (ipadObject != null) {
            // Clearing every slot first means a variant left active in the scene never shows
            // beside the chosen one.
            ipadObject.SetActive(false);
        }

        if (iphoneObject != null) {
            iphoneObject.SetActive(false);
        }

        if (iphoneXObject != null) {
            iphoneXObject.SetActive(false);
        }

        if (pixelXLObject != null) {
            pixelXLObject.SetActive(false);
        }

        // The switch runs in Start, after Awake has set currentDeviceScreen; if the chosen slot is
        // empty, no variant ends up active.
        switch (currentDeviceScreen) {
            case DeviceScreen.IPAD:

                if (ipadObject != null) {
                    ipadObject.SetActive(true);
                }
                
                break;
                
            case DeviceScreen.IPHONE:

                if (iphoneObject != null) {
                    iphoneObject.SetActive(true);
                }
                break;
                
            case DeviceScreen.IPHONEX:

                if (iphoneXObject != null) {
                    iphoneXObject.SetActive(true);
                }
                break;
            case DeviceScreen.PIXELXL:

                if (pixelXLObject != null) {
                    pixelXLObject.SetActive(true);
                }
                break;
            // Unlisted values fall back to the iPad object.
            default:

                if (ipadObject != null) {
                    ipadObject.SetActive(true);
                }

                break;
        }   
    } 

}
