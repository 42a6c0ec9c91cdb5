/*
 * Shows the live device camera feed on a RawImage while the component is enabled. Enabling starts
 * CamCon, keeps the screen awake and fixes a landscape orientation. CamCon asks for camera
 * permission and then creates and plays a WebCamTexture. Disabling stops and destroys that texture
 * through StopWork, ends the coroutine, and restores the sleep setting and auto-rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class DeviceCameraController : MonoBehaviour
{
    public enum CameraMode
    {
        FACE_C = 0,
        DEFAULT_C = 1,
        NONE = 2
    }

    [HideInInspector]
    public WebCamTexture cameraTexture;

    bool isPlay = false;
    /// <summary>
    /// True only after permission was granted and the feed started; StopWork clears it.
    /// </summary>
    public bool isPlaying
    {
        get
        {
            return this.isPlay;
        }
    }

    public GameObject e_CameraPlaneObj;

    bool isCorrected = false;
    float screenVideoRatio = 1f;

    void Awake()
    {
    }

    void OnEnable()
    {
        // CamCon pauses at the permission request, so the orientation below is set before the
        // permission answer arrives.
        StartCoroutine(CamCon());
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The current landscape side is kept, and any other orientation, portrait included, is
        // forced to LandscapeLeft. For LandscapeRight the plane is flipped on Y and turned 180
        // degrees about Y to match that side.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            e_CameraPlaneObj.transform.localScale = new Vector3(1F, 1F, 1f);
            e_CameraPlaneObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
            e_CameraPlaneObj.transform.localScale = new Vector3(1F, -1F, 1f);
            e_CameraPlaneObj.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            e_CameraPlaneObj.transform.localScale = new Vector3(1F, 1F, 1f);
            e_CameraPlaneObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }


    }

    //1334,750
    IEnumerator CamCon()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);

        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            // Asks for 1334 by 750; the device may supply a different supported size.
            cameraTexture = new WebCamTexture(1334,750);

            e_CameraPlaneObj.GetComponent<RawImage>().texture = cameraTexture;

            e_CameraPlaneObj.GetComponent<RawImage>().material.mainTexture = cameraTexture;

            cameraTexture.Play();
            isPlay = true;
        }
    }

    void OnDisable()
    {
        StopWork();
        // Ends CamCon if it is still waiting on the permission prompt, so it cannot start the
        // camera after disabling.
        StopAllCoroutines();

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    public void StopWork()
    {
        isPlay = false;
        // This check lets StopWork run twice, or before permission was granted, doing nothing
        // beyond clearing isPlay.
        if (null != cameraTexture)
        {
            if (cameraTexture.isPlaying)
                cameraTexture.Stop();
            UnityEngine.Object.Destroy(cameraTexture);
            cameraTexture = null;
        }
    }
}
