/*
 * Any 2D collision fades the sprite's material to transparent over one second; a Player collision
 * also disables the object once its fade completes.
 */
using DG.Tweening;
using UnityEngine;

public class DropEffect : MonoBehaviour
{
    public float Duration;

    void OnCollisionEnter2D(Collision2D col)
    {
        GetComponent<SpriteRenderer>().material.DOFade(0, 1);
        if (col.gameObject.tag == "Player")
        {
            GetComponent<SpriteRenderer>().material.DOFade(0, 1).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
