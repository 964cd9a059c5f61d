
/// <summary>
/// Both methods forward to the iOS camera-permission plug-in, which answers the named object's callback method with the camera authorization status.
/// </summary>
public static class iOSCameraPermission
{
    public static void VerifyPermission(string gameObjectName, string callbackName) { iOSCameraPermissionPlugin.VerifyPermission(gameObjectName, callbackName); }

    public static void CheckAuthorizationStatus(string gameObjectName, string callbackName) { iOSCameraPermissionPlugin.CheckAuthorizationStatus(gameObjectName, callbackName); }
}
