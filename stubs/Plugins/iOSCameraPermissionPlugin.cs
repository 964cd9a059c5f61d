// Stand-in for the native iOS camera-permission plug-in: answers with the authorization the host sets.
using UnityEngine;

/// <summary>
/// Answers the named object's callback method (SendMessage) with authorizationStatus, which the host sets.
/// </summary>
public static class iOSCameraPermissionPlugin
{
    public static string authorizationStatus = "denied";

    static iOSCameraPermissionPlugin()
    {
        EngineHost.Resetting += () => authorizationStatus = "denied";
    }

    /// <summary>Asks for camera access; the answer is the host's status.</summary>
    public static void VerifyPermission(string gameObjectName, string callbackName)
    {
        GameObject target = GameObject.Find(gameObjectName);
        if (target != null)
        {
            target.SendMessage(callbackName, authorizationStatus);
        }
    }

    public static void CheckAuthorizationStatus(string gameObjectName, string callbackName)
    {
        VerifyPermission(gameObjectName, callbackName);
    }
}
