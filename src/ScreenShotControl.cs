/*
 * Takes an in-game photo. CaptureRenderTexture pauses time, renders the camera into a render
 * texture, reads it into a texture, encodes it and shows a preview panel. The path, bytes and
 * texture stay in fields until the player saves, shares or closes, so SaveScreenShot and
 * ShareTexture need a capture before them. Save and Close both resume time, call EnterScreen on
 * the PlayerAniController, hide the panel and show the MoreAppsHandler button again; Share only
 * resumes time.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System;
using DeadMosquito.AndroidGoodies;

/// <summary>
/// Captures the camera into a texture, shows a preview panel, and then saves the PNG or JPG bytes
/// or shares the texture.
/// </summary>
public class ScreenShotControl : MonoBehaviour
{
    public enum FileType{
        PNG,
        JPG
    }

    public enum CaptureMethod{
        CaptureScreenshot,
        RenderTexture,
        Cutout
    }

    /// <summary>
    /// Chooses both the extension added by getFileName and the encoder used on the captured bytes.
    /// </summary>
    public FileType fileType;
    /// <summary>
    /// Read only by getResolution.
    /// </summary>
    public CaptureMethod captureMethod;

    /// <summary>
    /// The render texture size is the camera size times this, truncated: 1080x1920 at 0.75 gives
    /// 810x1440.
    /// </summary>
    public float renderSizeMultiplier = 1f;
    /// <summary>
    /// Used only for the resolution part of file names when captureMethod is not RenderTexture.
    /// </summary>
    public int captureSizeMultiplier = 1;
    public string customName = string.Empty;
    public string customDirectory = string.Empty;
    /// <summary>
    /// customDirectory and applicationPath affect only getSaveDirectory; the capture path comes
    /// from checkSaveDirectory.
    /// </summary>
    public bool applicationPath = true;

    public bool includeCamName = true;
    public bool includeDate = true;
    public bool includeResolution = true;

    public Camera CurrentCamera;
    public bool IsNGUI = true;

    /// <summary>
    /// tempBytes and tempPath are set by each capture and written by SaveScreenShot, and
    /// CloseScreenShot clears tempBytes; tempTexture holds the last screenshot for ShareTexture.
    /// </summary>
    byte[] tempBytes;
    string tempPath;
    Texture2D tempTexture;

    public GameObject ScreenShotPanel;
    public UITexture TextureShot;
    public UnityEngine.UI.RawImage TextureShot2;
    PlayerAniController PlayerSet;

    [HideInInspector]
    public bool IsTakeShot = false;

    public void CaptureRenderTexture(){
        // The message goes out before the early return, so it is sent even when no capture
        // happens.
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "100");

        if (PlayerPrefsKey.IsMouseOverUGUI && IsNGUI)
        {
            return;
        }

        if (CurrentCamera == null)
        {
            CurrentCamera = Camera.main;
        }

        IsTakeShot = true;
        Time.timeScale = 0f;
        // This capture is by render texture, so the file name's resolution uses renderSizeMultiplier.
        captureMethod = CaptureMethod.RenderTexture;

        // The name has one-second precision, so two captures in the same second with the same
        // settings get the same path.
        string FileName = checkSaveDirectory() + getFileName(0);

        int Width = (int)(CurrentCamera.pixelWidth * renderSizeMultiplier);
        int Height = (int)(CurrentCamera.pixelHeight * renderSizeMultiplier);

        RenderTexture rt = new RenderTexture(Width, Height, 24);
        CurrentCamera.targetTexture = rt;

        Texture2D screenShot;
        try
        {
            screenShot = new Texture2D(Width, Height, TextureFormat.RGB24, false);
        }
        catch
        {
            // The fallback is smaller than rt, so ReadPixels then copies only its lower-left
            // 240x400 area.
            Width = 240;
            Height = 400;

            screenShot = new Texture2D(Width, Height, TextureFormat.RGB24, false);
        }


        // Render draws into rt because it is the camera's target, and ReadPixels reads from
        // RenderTexture.active, so both must be set before reading.
        CurrentCamera.Render();

        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, Width, Height), 0, 0);

        //Clear
        CurrentCamera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.DestroyImmediate(rt);

        tempPath = FileName;
        // These bytes are held for SaveScreenShot, and the path was fixed at capture time; they are
        // encoded in the format that the file name's extension says.
        tempBytes = fileType == FileType.JPG ? screenShot.EncodeToJPG() : screenShot.EncodeToPNG();

        // The previous capture's preview and screenshot are released before they are replaced.
        if (tempTexture != null)
        {
            Destroy(tempTexture);
            Destroy(IsNGUI ? TextureShot.mainTexture : TextureShot2.texture);
        }
        // The preview gets its own texture decoded from the saved bytes, and LoadImage resizes it to
        // the image. screenShot is kept separately for sharing.
        Texture2D tempText = new Texture2D(Width, Height);

        tempText.LoadImage(tempBytes);


        if (IsNGUI)
        {
            TextureShot.mainTexture = tempText;
        }
        else
        {
            TextureShot2.texture = tempText;
        }
        ScreenShotPanel.SetActive(true);
        // The previous screenshot was destroyed above, so only the newest one stays alive.
        tempTexture = screenShot;

        IsTakeShot = false;

        // The button stays hidden while the preview is shown, until SaveScreenShot or
        // CloseScreenShot shows it again.
        if (MoreAppsHandler.Instance != null)
        {
            MoreAppsHandler.Instance.HideButton();
        }
    }

    public void SaveScreenShot()
    {
        Time.timeScale = 1;
        // The PlayerAniController is looked up once and cached for later calls.
        if (PlayerSet == null)
        {
            PlayerSet = GameObject.FindObjectOfType<PlayerAniController>();
        }
        PlayerSet.EnterScreen();

        // Needs a capture first: after CloseScreenShot tempBytes is null and File.WriteAllBytes
        // throws ArgumentNullException.
        File.WriteAllBytes(tempPath, tempBytes);

        ScreenShotPanel.SetActive(false);

        if (MoreAppsHandler.Instance != null)
        {
            MoreAppsHandler.Instance.ShowButton();
        }

        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "100");
    }

    public void ShareTexture()
    {
        Time.timeScale = 1;
        // Shares tempTexture, the RGB24 screenshot, and leaves the preview panel open.
        AGShare.ShareTextWithImage("Share to Friends", "I find a cool Talking Game, the link is market://details?id=" + Application.identifier + " . Wish play with you.Come join me! ", tempTexture, true, "Share via...");
    }

    public void CloseScreenShot()
    {
        Time.timeScale = 1;
        if (PlayerSet == null)
        {
            PlayerSet = GameObject.FindObjectOfType<PlayerAniController>();
        }
        PlayerSet.EnterScreen();

        tempBytes = null;
        ScreenShotPanel.SetActive(false);
        if (MoreAppsHandler.Instance != null)
        {
            MoreAppsHandler.Instance.ShowButton();
        }

        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "110");
    }

    string checkSaveDirectory(){
        string path = ScreenShotPath.persistentDataPath;

        // The file name is appended with no separator, so the returned path has to end with one
        // for the file to go inside this directory.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
      
        return path;
    }


    public string getSaveDirectory(){
        StringBuilder sb = new StringBuilder();
        string directory = customDirectory;
        if(directory == string.Empty){
            directory = "Screenshots";
        }

        if(applicationPath){
            sb.Append(Application.persistentDataPath);
        }else{
            sb.Append(Directory.GetCurrentDirectory());
        }

        // With customDirectory empty and applicationPath true this gives persistentDataPath
        // followed by /Screenshots/.
        return sb.ToString()+"/"+ directory +"/";
    }

    /// <summary>
    /// Example: customName Shot, camera Main Camera, PNG and an 810x1440 render give Shot_Main
    /// Camera_, then the time, then _810x1440.png.
    /// </summary>
    public string getFileName(int camID){
        StringBuilder sb = new StringBuilder();

        if(customName != string.Empty){
            sb.Append(customName);
        }else{
            // The default name is the second-to-last segment of Application.dataPath.
            string[] temp = Application.dataPath.Split('/');
            // A dataPath of /proj/Game/Assets gives Game.
            sb.Append(temp[temp.Length-2]);

        }
        if(includeCamName){
            sb.Append("_");
            if(CurrentCamera == null){
                sb.Append("CameraName");
            }else{
                sb.Append(CurrentCamera.name);
            }
        }

        if(includeDate){
            sb.Append("_");
            // Hyphens instead of colons keep the time usable inside a file name.
            sb.Append(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
        }

        if(includeResolution){
            sb.Append("_");
            sb.Append(getResolution());
        }

        if (fileType == FileType.JPG)
        {
            sb.Append(".jpg");
        }
        else if (fileType == FileType.PNG)
        {
            sb.Append(".png");
        }

        return sb.ToString();
    }

    public string getResolution(){
        if (CurrentCamera == null)
        {
            return "-x-";
        }
        // Same truncated product as CaptureRenderTexture, so the name matches the texture unless
        // the 240x400 fallback was used.
        if(captureMethod == CaptureMethod.RenderTexture){
            return ((int)(CurrentCamera.pixelWidth*renderSizeMultiplier)).ToString()+"x"+((int)(CurrentCamera.pixelHeight*renderSizeMultiplier)).ToString();
        }else{
            return (CurrentCamera.pixelWidth*captureSizeMultiplier).ToString()+"x"+(CurrentCamera.pixelHeight*captureSizeMultiplier).ToString();
        }
    }

    void Start()
    {
        try
        {
            // Hides the share button by its hierarchy path; if any object on the path is missing,
            // the exception is ignored and the button is left as it is.
            GameObject.Find("UIReplace").transform.Find("UI Root/Panel_ScreenShot/Texture/ButtonShare").gameObject.SetActive(false);
        }
        catch (Exception)
        {

        }
    }

}
