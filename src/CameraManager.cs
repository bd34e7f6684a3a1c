/*
 * Holds the main camera and its effect objects, and follows a target transform with smoothing each
 * frame. Shake runs a DOTween shake during which following is paused. Init must run before
 * following, Shake or NearCamera, since it caches the transform and the base orthographic size
 * that NearCamera scales.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class CameraManager : Singleton<CameraManager>
{
    public int cameraWidth = 0;
    public int cameraHeight = 0;

    public Camera mainCamera;
    public GameObject cameraEffect;

    public Skybox skybox;
    public Grayscale grayscale;

    public List<GameObject> effects = new List<GameObject>();
    private Transform playerTransform;
    private float originSize;

    public bool canCameraMove = true;
    private Transform trans;

    public void Init(Transform value)
    {
        playerTransform = value;
        trans = gameObject.transform;
        trans.position = value.position;
        originSize = mainCamera.orthographicSize;
    }

    public void NearCamera(float value)
    {
        mainCamera.orthographicSize = originSize * value;
    }

    public void SetTarget(Transform value)
    {
        playerTransform = value;
    }

    private void Update()
    {

        if (playerTransform == null) return;

        if (canCameraMove && trans)
        {
            // Each frame moves 12% of the way toward a point 100 units behind the target on z. For
            // example, going from x=0 toward a target at x=10 puts the camera at x=1.2.
            trans.position = Vector3.Lerp(playerTransform.position + Vector3.back * 100f, trans.position, 0.88f);
        }
    }

    public void Shake(float duration = 0.5f, float stren = 0.5f, int vibrato = 15)
    {
        canCameraMove = false;
        // Following stops so the Lerp in Update does not fight the shake offsets. It turns back on
        // only when the tween completes.
        trans.DOShakePosition(duration, stren, vibrato).onComplete = delegate () { canCameraMove = true; };
    }

    public void ShowEffect(bool isShow)
    {
        cameraEffect.SetActive(isShow);
    }

    public void ShowSkyBox(bool isShow)
    {
        skybox.enabled = isShow;
    }

    public void ShowCameraEffect()
    {
    }

    public void SetCameraGray(bool bol)
    {
        grayscale.enabled = bol;
    }
}
