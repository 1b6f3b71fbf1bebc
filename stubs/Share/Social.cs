// Stand-in for the share SDK's global Social class. No share service is reachable here: it logs
// what would be shared and answers through the delegates, as the SDK's share board would (code 200
// when the board closes after a share). Compiled with the game, since it uses the game's Platform.
using UnityEngine;

public class Social
{
    public delegate void ShareBoardDismissDelegate();
    public delegate void ShareDelegate(Platform platform, int stCode, string errorMsg);

    static ShareBoardDismissDelegate dismissDelegate;

    public static void setDismissDelegate(ShareBoardDismissDelegate callback) { dismissDelegate = callback; }

    public static void OpenShareWithImagePath(Platform[] platforms, string text, string imagePath, string title, string targetUrl, ShareDelegate callback)
    {
        Debug.Log("(Share) to " + string.Join(",", platforms) + ": text \"" + text + "\", image " + imagePath + ", title \"" + title + "\", url " + targetUrl);
        if (callback != null) callback(platforms.Length > 0 ? platforms[0] : default(Platform), 200, "");
        if (dismissDelegate != null) dismissDelegate();
    }
}
