// Stand-in for the NativeShare plug-in (the system share sheet): prints what the sheet would show.
using UnityEngine;

/// <summary>
/// Prints the share sheet's title, subject, text, image, link and type instead of opening it.
/// </summary>
public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        Debug.Log("[NativeShare] " + chooserText + ": subject \"" + subject + "\", text \"" + body + "\", image " + filePath
            + (url != null ? ", link " + url : "") + ", " + mimeType + (chooser ? ", app chooser" : ""));
    }
}
