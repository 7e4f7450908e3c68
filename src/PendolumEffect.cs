/*
 * Animates props in one of two ways chosen by EffectType. CarPandolum swings the object endlessly
 * toward Rotation and back with DOTween. RotateAtFallObject drops the object and its GameObjects
 * slightly the first time the player collides with it.
 */
using UnityEngine;
using DG.Tweening;
public enum EffectType
{
    RotateAtFallObject,
    CarPandolum,
}

public class PendolumEffect : MonoBehaviour
{

    public Vector3 Rotation;
    public Vector3 StartRotation;
    public float Time;

    public EffectType EffectType;
    public GameObject[] GameObjects;
    Transform child;
    // Use this for initialization
    bool isCollideFirstTime;
    void Start()
    {

        if (EffectType == EffectType.CarPandolum) child = transform.GetChild(0);
        if (EffectType == EffectType.CarPandolum)
        transform.DOLocalRotate(Rotation, Time).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);

        transform.localEulerAngles = StartRotation;

    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // The flag lets only the first player collision react; for CarPandolum that collision sets
        // the flag and nothing else.
        if (isCollideFirstTime) return;
        if (col.gameObject.tag == "Player")
        {
            isCollideFirstTime = true;
            if (EffectType == EffectType.RotateAtFallObject)
            {
                // Each object sinks 0.05 units over 0.1 seconds from its current local height.
                transform.DOLocalMoveY(transform.localPosition.y - 0.05f, 0.1f);
                for (int i = 0; i < GameObjects.Length; i++)
                {
                    GameObjects[i].transform.DOLocalMoveY(GameObjects[i].transform.localPosition.y - 0.05f, 0.1f);
                }
            }
        }
    }



}
