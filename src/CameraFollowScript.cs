/*
 * Zooms the main camera's field of view in response to game events. A z-depth event eases it
 * toward 55, and a reset event, or game over in the Junkyard stage, eases it back toward 60. Each
 * event also plays the camera effect through ZdepthSource. Update applies whichever flag is set,
 * every frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class CameraFollowScript : MonoBehaviour
{
    public float interpVelocity;
    public float minDistance;
    public float followDistance;
    public GameObject target;
    public Vector3 offset;
    private bool isgamestart = false;

    float fieldOfViewVelocity = 0.0f;
    public float smoothTime = 0.3f;
    bool isStartChangeInView = false, isResetChangeInView = false;

    /// <summary>
    /// The two flags are always set as a pair so only one SmoothDamp target is active at a time;
    /// game over on other stages leaves the field of view where it is.
    /// </summary>
    void Start()
    {
        Assets.Scripts.EventManager.Instance.OnGameOver.AddListener((bool b) =>
        {
            if (Singletone.SelectedStage == Singletone.Stages.Junkyard)
            {
                isStartChangeInView = false;
                isResetChangeInView = true;
            }
            AudioManager.instance.PlayOnShot(AudioManager.instance.CameraEffect, 1, AudioManager.instance.ZdepthSource);
        });
        Assets.Scripts.EventManager.Instance.OnZDepthEffect.AddListener(() =>
        {
            isStartChangeInView = true;
            isResetChangeInView = false;
            AudioManager.instance.PlayOnShot(AudioManager.instance.CameraEffect, 1, AudioManager.instance.ZdepthSource);
        });
        Assets.Scripts.EventManager.Instance.OnResetZDepthEffect.AddListener(() =>
        {
            isStartChangeInView = false;
            isResetChangeInView = true;
            AudioManager.instance.PlayOnShot(AudioManager.instance.CameraEffect, 1, AudioManager.instance.ZdepthSource);
        });
    }

    void Update()
    {
        if (isStartChangeInView)
        {
            // fieldOfViewVelocity is shared with the reset pass, so a change of direction starts
            // with the speed left over from the last move.
            Camera.main.fieldOfView = Mathf.SmoothDamp(Camera.main.fieldOfView, 55, ref fieldOfViewVelocity, smoothTime);
        }
        // Neither flag is cleared on arrival, so SmoothDamp keeps running each frame and holds the
        // value at its target.
        if (isResetChangeInView)
        {
            Camera.main.fieldOfView = Mathf.SmoothDamp(Camera.main.fieldOfView, 60, ref fieldOfViewVelocity, smoothTime);
        }
    }
}
