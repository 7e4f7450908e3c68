/*
 * When the player enters the trigger, swings this object with DOTween from StartRotation to
 * EndRotation and back forever, and plays the spoon sound.
 */
using UnityEngine;
using DG.Tweening;

public class PandolumEffect : MonoBehaviour
{


    public Vector3 EndRotation;
    public Vector3 StartRotation;
    public float Time;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag=="Player")
        {
            RotateEffect();
            AudioManager.instance.PlayOnShot(AudioManager.instance.SpoonSound, 1f, AudioManager.instance.SpoonCollect);

        }
    }

    private void RotateEffect()
    {
        
        transform.DOKill();
        // Snapping to StartRotation makes every restart begin from the same pose.
        transform.localEulerAngles = StartRotation;
       // Every trigger entry replaces the running swing with a new infinite tween.
       transform.DOLocalRotate(EndRotation, Time).SetLoops(-1, LoopType.Yoyo);
    }


}
