using UnityEngine;

/// <summary>
/// The folder screenshots are saved in. It ends with a separator, since callers append the file
/// name directly.
/// </summary>
public static class ScreenShotPath
{
    public static string persistentDataPath
    {
        get { return Application.persistentDataPath + "/Screenshots/"; }
    }
}
