// Stand-in for the NativeShare plugin (NativeShare.Share): no share sheet exists here, so nothing is shared;
// the request is logged.
using UnityEngine;

public static class NativeShare
{
    public static void Share(string body, string filePath = null, string url = null, string subject = "", string mimeType = "text/html", bool chooser = false, string chooserText = "Select sharing app")
    {
        Debug.Log("NativeShare: no share sheet available, not shared: " + filePath);
    }
}
