
/// <summary>
/// Both methods have empty bodies, so calls return without effect.
/// </summary>
public static class iOSCameraPermission
{
    public static void VerifyPermission(string gameObjectName, string callbackName) { }

    public static void CheckAuthorizationStatus(string gameObjectName, string callbackName) { }
}
