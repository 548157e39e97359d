/*
 * Captures the screen as an opaque PNG and either hands it to the telriLia JSON inspector or
 * writes it to a Screenshot folder beside the data folder. OnScreenshotModeEnabled starts the Shot
 * coroutine for the Screenshot drop type. Shot may first switch to full screen and then toggles
 * the global screenshot mode through k.control. The switchToFullScreen flag records that switch so
 * DisableFullscreenMode can undo it. The type field keeps the drop type whose text colours
 * DisableFullscreenMode restores.
 */
using UnityEngine;
using System;
using System.IO;
using Boo.Lang;
using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/ScreenshotTool")]
public class kScreenshotTool : kAsset
{
    public int supersize = 1;

    /// <summary>
    /// Drop type from the last OnScreenshotModeEnabled call; DisableFullscreenMode passes it to
    /// SetOriginalColors.
    /// </summary>
    ImageDropType type = ImageDropType.Screenshot;
    string stateData = string.Empty;
    /// <summary>
    /// True only while a screenshot switched to full screen itself, so only that switch is undone;
    /// IsTakingScreenshot reports this flag.
    /// </summary>
    bool switchToFullScreen;
    GameObject screenshotObject;

    public virtual void Awake()
    {
        TakeScreenshotButton takeScreenshotButton = (TakeScreenshotButton) FindObjectOfType(typeof(TakeScreenshotButton));
        // With no TakeScreenshotButton in the scene, screenshotObject stays null and
        // SetScreenshotMode does nothing.
        if (takeScreenshotButton != null)
        {
            screenshotObject = takeScreenshotButton.screenshotPanel;
        }
    }

    IEnumerator Shot()
    {
        // WaitForSeconds runs on scaled time, so with timeScale 0 the one-second wait below would
        // never end; in that case, or when already in full screen, no switch is made.
        switchToFullScreen = !kGlobals.fullScreen && Time.timeScale > 0;
        if (switchToFullScreen)
        {
            yield return new WaitForEndOfFrame();
            k.control.SetFullScreen(true);
            k.menuButtonBar.HideImmediate();
            yield return new WaitForSeconds(1.0f);
            yield return new WaitForEndOfFrame();
        }
        k.control.SetScreenshot(!kGlobals.screenshot);
    }

    public virtual void DoScreenShot()
    {
        // The texture takes the current screen size, and ReadPixels is asked to recalculate its
        // mipmaps.
        Texture2D newScreenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, true);

        newScreenshot.ReadPixels(new Rect(0, 0, newScreenshot.width, newScreenshot.height), 0, 0, true);
        
        int i = default(int);
        int j = default(int);
        Color newPixel = default(Color);

        for (i = 0; i < Screen.width; ++i)
        {
            for (j = 0; j < Screen.height; ++j)
            {
                newPixel = newScreenshot.GetPixel(i, j);
                // Every pixel's alpha is set to 1, so the PNG carries no transparency from the
                // frame buffer.
                newPixel.a = 1;
                newScreenshot.SetPixel(i, j, newPixel);
            }
        }

        // Apply uploads the edited pixels before SendPNG encodes them.
        newScreenshot.Apply();
        SendPNG(newScreenshot);
    }

    public virtual void DisableFullscreenMode()
    {
        if (switchToFullScreen)
        {
            k.control.SetFullScreen(false);
            k.menuButtonBar.Show();
        }
        switchToFullScreen = false;

        k.textManager.SetOriginalColors(type);
        k.events.DoScreenshotTaken();
    }

    public virtual void SendPNG(Texture2D screenshot)
    {
        byte[] pngBytes = screenshot.EncodeToPNG();

        // In telrilia or galvodex mode the PNG goes as base64, with the current control button's
        // label, to the JSON inspector, and a message follows; no file is written.
        if (kGlobals.telrilia || kGlobals.galvodex)
        {
            k.telriLiaJsonInspector.AddImageDropFunction(
                Convert.ToBase64String(pngBytes), 
                k.controlButtons.GetCurrentButton().label.GetText()
            );

            k.service.SendMsgToTelriLia();
        }
        else
        {
            // The name holds the date and the time to the second, so two captures within one
            // second write to the same path and the later one replaces the earlier.
            String timeText = DateTime.Now.ToString("HH-mm-ss");
            String dateText = DateTime.Now.ToString("yyyy-MM-dd");

            try
            {
                File.WriteAllBytes(
                    RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Application.dataPath, "/../Screenshot/SavedScreen_"), dateText), "_"), timeText), ".png"), 
                    pngBytes
                    );
            }
            catch (Exception exception)
            {
                // A missing Screenshot folder or any other write failure is only logged.
                Debug.Log(exception.ToString());
            }
        }
    }

    public virtual bool IsTakingScreenshot()
    {
        return switchToFullScreen;
    }

    public virtual void SetScreenshotMode(bool _enabled)
    {
        if (screenshotObject != null)
        {
            screenshotObject.SetActive(_enabled);
            kGlobals.screenshot = _enabled;

            // Enabling always freezes the current camera; disabling unfreezes it only when draw
            // mode is off, so draw mode keeps the camera frozen.
            if (_enabled || (!_enabled && !k.drawTool.GetDrawMode()))
            {
                k.cameraManager.GetCurrentCamera().freezed = _enabled;
            }

            if (!_enabled)
            {
                k.textManager.SetOriginalColors(ImageDropType.Screenshot);
            }
        }
    }

    public virtual void OnScreenshotModeEnabled(object[] @params)
    {
        // params[0] must hold an ImageDropType; only the Screenshot type hides an attached virtual
        // joystick and starts Shot.
        type = (ImageDropType) @params[0];

        if (type == ImageDropType.Screenshot)
        {
            if (k.virtualJoystick.IsAttached())
            {
                k.virtualJoystick.SetActive(false);
            }
            StartCoroutine(Shot());
        }
    }

    public virtual void OnScreenshotModeDisabled()
    {
        if (k.virtualJoystick.IsAttached())
        {
            k.virtualJoystick.SetActive(true);
        }
        // This clears the flag without leaving full screen, so a later DisableFullscreenMode will
        // not undo the switch.
        switchToFullScreen = false;
    }

    public virtual void OnBeforeCameraChange()
    {
        if (kGlobals.screenshot)
        {
            k.control.SetScreenshot(false);
        }
    }

    public virtual void Main(){}
}
