/*
 * Switches fog and ambient sounds depending on whether the current camera is below the waterLevel
 * transform. Each frame it finds the current camera among includedCameras and stops the sound
 * objects that belong to the other entries. For the matching entry it compares heights: underwater
 * it writes the water fog into that camera's kCameraControl fog settings, otherwise it writes the
 * fog captured in Awake. The isAbovePlaying and isUnderPlaying flags let the global and per-camera
 * sounds start and stop once per crossing instead of every frame. When the current camera is not
 * listed, the global RenderSettings fog is restored and the global sounds stop.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// One camera together with the sound objects it plays above and below the water.
/// </summary>
[System.Serializable]
public class listenerCam
{
    public  Camera camera;
    public  GameObject[] soundAbove;
    public  GameObject[] soundUnder;

    private kCameraControl cameraControl;

    /// <summary>
    /// Looks up kCameraControl once and caches it. If the camera is null, or the component is not
    /// found, the result stays null and the lookup runs again on the next call.
    /// </summary>
    public virtual kCameraControl GetCameraControl()
    {
        if (cameraControl == null && camera != null)
            cameraControl = ((kCameraControl)(camera.gameObject.GetComponent(typeof(kCameraControl))));
        return cameraControl;
    }
}

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class UnderwaterManager : MonoBehaviour
{
    public  Transform waterLevel;
    public  bool waterFogEnabled = true;
    public  Color waterFogColor = Color.blue;
    public  float waterFogDensity = 0.03f;
    public  listenerCam[] includedCameras;
    public  GameObject[] globalSoundAbove;
    public  GameObject[] globalSoundUnder;
    private  Color naturalFogColor;
    private float naturalFogDensity;
    private bool naturalFogEnabled;
    private Camera oldCam;
    private  int currentCam;
    private bool isAbove = false;
    private bool isAbovePlaying = false;
    private bool isUnderPlaying = false;

    /// <summary>
    /// Snapshot of the scene fog, used later as the above-water fog and as the state to restore.
    /// </summary>
    public virtual  void Awake()
    {
        Debug.Log("FZOcean version: 0.9.4titanic");
        naturalFogColor = RenderSettings.fogColor;
        naturalFogDensity = RenderSettings.fogDensity;
        naturalFogEnabled = RenderSettings.fog;
    }

    public virtual  void Update()
    {
        Camera camera = k.cameraManager.GetCurrentCamera().camera;
        bool flag1 = false;
        // flag1 marks that the current camera is listed. If it matches more than one entry, the
        // last one wins. If nothing matches, currentCam keeps its previous index, which starts at
        // 0.
        for (int index = 0; index < includedCameras.Length; ++index)
        {
            if (camera == includedCameras[index].camera)
            {
                currentCam = index;
                flag1 = true;
            }
        }
        for (int index = 0; index < includedCameras.Length; ++index)
        {
            if (index != currentCam)
            {
                GameObject gameObject = null;
                // A sound object is kept if the current camera's list has the same object in the
                // same slot, so sounds shared between cameras keep playing across a switch. For
                // example, with a current list [A, B] and another entry's [A, C], C is stopped and
                // A is not. Slots past the current list's length are left alone unless that list
                // is empty.
                for (int index2 = 0; index2 < includedCameras[index].soundAbove.Length; ++index2)
                {
                    gameObject = includedCameras[index].soundAbove[index2];
                    if (includedCameras[currentCam].soundAbove.Length > index2 && gameObject != includedCameras[currentCam].soundAbove[index2])
                        includedCameras[index].soundAbove[index2].audio.Stop();
                    if (includedCameras[currentCam].soundAbove.Length == 0)
                        includedCameras[index].soundAbove[index2].audio.Stop();
                    // If the current camera is not listed at all, every other entry's sounds are
                    // stopped.
                    if (!flag1)
                        includedCameras[index].soundAbove[index2].audio.Stop();
                }
                for (int index2 = 0; index2 < includedCameras[index].soundUnder.Length; ++index2)
                {
                    gameObject = includedCameras[index].soundUnder[index2];
                    if (includedCameras[currentCam].soundUnder.Length > index2 && gameObject != includedCameras[currentCam].soundUnder[index2])
                        includedCameras[index].soundUnder[index2].audio.Stop();
                    if (includedCameras[currentCam].soundUnder.Length == 0)
                        includedCameras[index].soundUnder[index2].audio.Stop();
                    if (!flag1)
                        includedCameras[index].soundUnder[index2].audio.Stop();
                }
            }
            else
            {
                // Compares world heights, so only the camera's y position against the water
                // transform's y decides which side it is on.
                if (camera.transform.position.y < waterLevel.position.y)
                {
                    isAbove = false;
                    // After a camera switch the flag is cleared so the new camera's sounds start
                    // even if the last camera was already underwater.
                    if (camera != oldCam)
                        isUnderPlaying = false;
                    if (globalSoundAbove != null && globalSoundUnder != null && !isUnderPlaying && !isAbove)
                    {
                        isUnderPlaying = true;
                        isAbovePlaying = false;

                        for (int i = 0; i < globalSoundAbove.Length; i++)
                        {
                            globalSoundAbove[i].audio.Stop();
                        }

                        for (int i = 0; i < globalSoundUnder.Length; i++)
                        {
                            globalSoundUnder[i].audio.Play();
                        }

                        for (int i = 0; i < includedCameras[index].soundAbove.Length; i++)
                        {
                            includedCameras[index].soundAbove[i].audio.Stop();
                        }

                        for (int i = 0; i < includedCameras[index].soundUnder.Length; i++)
                        {
                            includedCameras[index].soundUnder[i].audio.Play();
                        }
                    }
                    // Fog is written every frame through the camera's kCameraControl fog settings
                    // rather than through RenderSettings.
                    includedCameras[index].GetCameraControl().fogSettings.fogColor = waterFogColor;
                    includedCameras[index].GetCameraControl().fogSettings.fogDensity = waterFogDensity;
                    includedCameras[index].GetCameraControl().fogSettings.fog = waterFogEnabled;
                }
                else
                {
                    isAbove = true;
                    if (camera != oldCam)
                        isAbovePlaying = false;
                    if (globalSoundAbove != null && globalSoundUnder != null && isAbove && !isAbovePlaying)
                    {
                        isAbovePlaying = true;
                        isUnderPlaying = false;

                        for (int i = 0; i < globalSoundAbove.Length; i++)
                        {
                            globalSoundAbove[i].audio.Play();
                        }

                        for (int i = 0; i < globalSoundUnder.Length; i++)
                        {
                            globalSoundUnder[i].audio.Stop();
                        }

                        for (int i = 0; i < includedCameras[index].soundAbove.Length; i++)
                        {
                            includedCameras[index].soundAbove[i].audio.Play();
                        }

                        for (int i = 0; i < includedCameras[index].soundUnder.Length; i++)
                        {
                            includedCameras[index].soundUnder[i].audio.Stop();
                        }
                    }
                    includedCameras[index].GetCameraControl().fogSettings.fogColor = naturalFogColor;
                    includedCameras[index].GetCameraControl().fogSettings.fogDensity = naturalFogDensity;
                    includedCameras[index].GetCameraControl().fogSettings.fog = naturalFogEnabled;
                }
            }
        }
        // An unlisted camera gets the fog saved in Awake applied directly to RenderSettings, and
        // both global sound lists stop.
        if (!flag1)
        {
            RenderSettings.fogColor = naturalFogColor;
            RenderSettings.fogDensity = naturalFogDensity;
            RenderSettings.fog = naturalFogEnabled;

            for (int i = 0; i < globalSoundAbove.Length; i++)
            {
                globalSoundAbove[i].audio.Stop();
            }

            for (int i = 0; i < globalSoundUnder.Length; i++)
            {
                globalSoundUnder[i].audio.Stop();
            }
        }
        // The camera is remembered so the next frame can detect a switch.
        oldCam = camera;
    }
}
