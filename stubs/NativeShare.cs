// Stand-in of NativeShare: the device's share sheet is not rebuilt; the shared file is logged.
using UnityEngine;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        Debug.Log("[NativeShare] " + filePath + " (" + mimeType + ")");
    }
}
