using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// SharePhoto.cs
/// 
/// A class for taking photo during game. Used for showing social media links 
/// </summary>

public class SharePhoto : MonoBehaviour
{
    public Camera camera;
    public Text text;

    public RectTransform imageFrame;

    public Transform imageParent;

    public CanvasScaler canvasScaler;

    private float _shareIconWidth;
    private float _shareIconHeight;
    private float _offsetX;
    private float _offsetY;

    private void Start()
    {
        _shareIconWidth = imageFrame.sizeDelta.x;
        _shareIconHeight = imageFrame.sizeDelta.y;
        _offsetX = imageParent.localPosition.x;
        _offsetY = imageParent.localPosition.y;
    }

    /// <summary>
    /// Renders the camera off-screen and saves the area under imageFrame as a PNG at filename.
    /// </summary>
    public void CaptureCamera(string filename, string txt)
    {
        text.text = txt;

        int width = Screen.width;
        int height = Screen.height;

        //Create a new render texture with the width and height of the screen.
        RenderTexture renderTexture = new RenderTexture(width, height, 0);
        renderTexture.antiAliasing = 1;


        //Render the camera's view.
        camera.targetTexture = renderTexture;
        camera.Render();

        //Make a new texture and read the active Render Texture into it.
        RenderTexture.active = renderTexture;

        // Converts canvas reference units to screen pixels. For example, reference height 1920 on
        // a 960 px screen gives scale 2, so a 600-unit frame becomes 300 px.
        float scale = canvasScaler.referenceResolution.y / height;

        Texture2D screenShot = new Texture2D((int)(_shareIconWidth / scale), (int)(_shareIconHeight / scale), TextureFormat.RGBA32, false);

        // The crop is centred on screen and shifted by imageParent's starting local offset,
        // converted to pixels.
        float startY = (height - _shareIconHeight / scale) * 0.5f + _offsetY / scale;

        screenShot.ReadPixels(new Rect((width - _shareIconWidth / scale) * 0.5f + _offsetX / scale, startY, _shareIconWidth / scale, _shareIconHeight / scale), 0, 0);
        screenShot.Apply();

        //Release camera, and destroy the renderTexture
        camera.targetTexture = null;
        // Cleared so the camera draws to the screen again and later reads don't hit this texture.
        RenderTexture.active = null;
        Destroy(renderTexture);

        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);

        File.WriteAllBytes(filename, bytes);

        Debug.Log("Screenshot saved to " + filename);
    }
}
