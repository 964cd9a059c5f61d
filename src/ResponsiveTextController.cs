/*
 * Sets a Text's font size to the value configured for the current DeviceScreen, using the Text on
 * the same object when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResponsiveTextController : ResponsiveController {

    public Text textToChange;

    /// <summary>
    /// -1 means keep the font size already set in the scene for that device.
    /// </summary>
    public int sizeIpad = -1;
    public int sizeIphone = -1;
    public int sizeIphoneX = -1;
    public int sizePixelXL = -1;    

   void Start() {

        if (textToChange == null) {
            textToChange = GetComponent<Text>();
        }

        switch (currentDeviceScreen) {
            case DeviceScreen.IPAD:
                // Example: with sizeIpad 40 on an iPad-class device the font becomes 40; with
                // sizeIpad left at -1 it is untouched.
                if (sizeIpad != -1) {
                    textToChange.fontSize = sizeIpad;
                }
                
                break;
                
            case DeviceScreen.IPHONE:
                if (sizeIphone != -1) {
                    textToChange.fontSize = sizeIphone;
                }
                
                break;
                
            case DeviceScreen.IPHONEX:
                if (sizeIphoneX != -1) {
                    textToChange.fontSize = sizeIphoneX;
                }
                
                break;
                
              case DeviceScreen.PIXELXL:
                if (sizePixelXL != -1) {
                    textToChange.fontSize = sizePixelXL;
                }
                
                break;
                
            // Unlisted values use the iPad size.
            default:
                
                if (sizeIpad != -1) {
                    textToChange.fontSize = sizeIpad;
                }
                
                break;
        }   
    } 
    
}
