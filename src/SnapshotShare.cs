/*
 * Captures the top square of the screen into a texture, either when a game is won or lost or when
 * asked. It shows the capture in every listed Image, saves it as a PNG under persistentDataPath,
 * and passes that file to NativeShare. Capture starts on a worker thread that posts back to the
 * main thread through the dispatcher, where a coroutine reads the pixels at the end of the frame.
 * _isCaptured blocks further captures until the result has been shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Threading;
using System.IO;
public class SnapshotShare : MonoBehaviour
{
    Camera mainCamera;
    Texture2D screenshot;
    bool _isCaptured;
    public Image[] images;
    public GameObject captureMain, captureInGame;
    public static string FilePath { get { return Application.persistentDataPath + "/ScreenShot.png"; } }
    /// <summary>
    /// Read when the component is created, so later changes to the screen size are not followed.
    /// </summary>
    int width = Screen.width, height = Screen.height;
    Thread _background;
    GameManager.EventDelegate _onLoseGame, _onWinGame;
    void Start()
    {
        mainCamera = Camera.main.GetComponent<Camera>();
        screenshot = new Texture2D(width, width, TextureFormat.RGB24, false);
        RegisterEvent();
    }
    void RegisterEvent()
    {
        // The handlers are kept so that OnDestroy can take them off the static events.
        GameManager.loseGameDelegate += _onLoseGame = delegate { Snapshot(); };
        GameManager.winGameDelegate += _onWinGame = delegate { Snapshot(); };
    }
    void OnDestroy()
    {
        GameManager.loseGameDelegate -= _onLoseGame;
        GameManager.winGameDelegate -= _onWinGame;
    }
    public void CaptureInGame()
    {
        if (!_isCaptured)
        {
            Snapshot();
            StartCoroutine(_DelayShowCaptureInGame());
        }
    }
    public void BackShareInGame()
    {
        SoundManager.instance.PlayButtonClick();
        StartCoroutine(AnimationScript.Scale(captureInGame.transform.GetChild(0), Vector3.zero, 0.1f, delegate
        {
            captureInGame.gameObject.SetActive(false);
        }));
        _isCaptured = false;
    }
    IEnumerator _DelayShowCaptureInGame()
    {
        // Showing waits 0.15 s after Snapshot starts the capture, because _ShowCapture applies and
        // saves whatever pixels the texture holds when it runs.
        yield return new WaitForSeconds(0.15f);
        ShowCapture(true);
        captureInGame.SetActive(true);
        StartCoroutine(AnimationScript.Scale(captureInGame.transform.GetChild(0), captureInGame.transform.GetChild(0).localScale/2f, 0.2f, delegate{}));
    }
    public void Snapshot()
    {
        if (!_isCaptured)
        {
            _background = new Thread(ThreadFunc);
            _background.Start();
            _isCaptured = true;
        }
    }
    void ThreadFunc()
    {
        Battlehub.Dispatcher.Dispatcher.Current.BeginInvoke(() =>
        {
            // Coroutines and ReadPixels are Unity calls for the main thread, so the worker thread
            // only queues this work through the dispatcher.
            StartCoroutine(CaptureScreen());
        });
    }
    IEnumerator CaptureScreen()
    {
        yield return new WaitForEndOfFrame();
        // Unity reads from a bottom-left origin, so on a 1080×1920 screen this rect is (0, 840,
        // 1080, 1080), the top 1080 rows.
        screenshot.ReadPixels(new Rect(0, height - width, width, width), 0, 0);
        StopCoroutine(CaptureScreen());
    }
    public Sprite LoadSprite(float PixelsPerUnit, Texture2D texture2d)
    {
        return Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0, 0), PixelsPerUnit);
    }
    public void ShowCapture(bool isInGame = false)
    {
        StartCoroutine(_ShowCapture(isInGame));
    }
    IEnumerator _ShowCapture(bool isInGame)
    {
        while (screenshot == null)
        {
            yield return null;
            Debug.Log("[ShowCapture] Null Screenshot Please check.");
        }
        SoundManager.instance.PlayCapture();
        // Apply uploads the pixels written by ReadPixels, so the sprites built from the texture
        // show them.
        screenshot.Apply();
        ShowImage(1f, screenshot);
        if (!isInGame)
        {
            StartCoroutine(AnimationScript.ScaleInOut(captureMain.transform, new Vector3(0.9f, 0.9f, 0.9f)));
        }       
        _Save();
        // Clearing the flag here lets the next Snapshot or CaptureInGame capture again.
        _isCaptured = false;
        Analytic.instance.CaptureScreenLog(isInGame);
        _background.Abort();
    }

    private void _Save()
    {
        var bytes = screenshot.EncodeToPNG();
        File.WriteAllBytes(FilePath, bytes);        
    }

    void ShowImage(float PixelsPerUnit, Texture2D texture2d)
    {
        for (int i = 0; i < images.Length; i++)
        {
            images[i].sprite = LoadSprite(PixelsPerUnit, texture2d);
        }
    }
    public void Share()
    {
        // The file exists once _Save has written it, including from an earlier session, since
        // persistentDataPath keeps its files.
        if (File.Exists(FilePath))
        {
            NativeShare.Share(string.Empty, FilePath, string.Empty, string.Empty, "image/png", true, string.Empty);
            captureInGame.SetActive(false);
        }
    }
}
