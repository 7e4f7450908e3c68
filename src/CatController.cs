/*
 * Drives the chasing cat. After the game-start event it eases its height each frame toward MinY or
 * MaxY, following the shared IsDown lane that Direction triggers set. Pause and resume events
 * freeze and restart its animator. On game over, unless the mouse is trapped or home, it snaps the
 * mouse to a lane height for the stage. On a failed run it then places the mouse ahead, tweens the
 * cat up to it, plays the eat animation and swaps the mouse for RatGameObject.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CatController : MonoBehaviour
{
    bool isMouseDetected = false;

    public Animator catAnimator;
    public static bool IsMouseTrapped = false;
    public float MaxY;
    public float MinY;

    /// <summary>
    /// Static, so the lane is shared by every cat; Start resets it to false so a value from an
    /// earlier scene does not carry over.
    /// </summary>
    public static bool IsDown = false;
    public Transform MouseTransform;
    public Transform ShadowTransform;
    public GameObject RatGameObject;
    private bool isGameStart = false;
    private bool _isgameover;


    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
        }
        if (col.tag == "Direction")
        {
            Direction d = col.GetComponent<Direction>();
            if (d.IsDown)
            {
                IsDown = true;
            }
            else
            {
                IsDown = false;
            }
        }
    }

    /// <summary>
    /// Realtime wait, so the 1.7 seconds elapse whatever Time.timeScale is, including zero.
    /// </summary>
    IEnumerator WaitCatchRat(GameObject rat)
    {
        yield return new WaitForSecondsRealtime(1.7f);
        rat.SetActive(false);
        RatGameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        RatGameObject.SetActive(false);
        IsDown = false;
        Assets.Scripts.EventManager.Instance.OnGameStart.AddListener(() =>
        {
            catAnimator.SetTrigger("Run");
            IsMouseTrapped = false;
            isGameStart = true;
        });
        Assets.Scripts.EventManager.Instance.OnGameResume.AddListener(() =>
        {
            catAnimator.speed = 1;
            // Resuming runs game time at twice normal speed.
            Time.timeScale = 2;
        });
        Assets.Scripts.EventManager.Instance.OnGamePause.AddListener(() =>
        {
            catAnimator.speed = 0;
        });
        Assets.Scripts.EventManager.Instance.OnGameOver.AddListener((bool completed) =>
        {
            _isgameover = true;
            if (completed)
            {
                catAnimator.SetTrigger("blend");
                catAnimator.SetTrigger("pause");
            }
            // A trapped mouse, or one that reached home, skips both the lane snap and the catch; a
            // completed run still gets its lane snap below.
            if (IsMouseTrapped || MouseTransform.GetComponent<PlayerScript>().isHome)
                return;
            if (Singletone.SelectedStage == Singletone.Stages.LivingRoom || Singletone.SelectedStage == Singletone.Stages.KitchenTestScene)
            {
                if (IsDown)
                {
                    MouseTransform.position = new Vector3(MouseTransform.position.x, -2.97f, MouseTransform.position.z);
                }
                else{
                    MouseTransform.position = new Vector3(MouseTransform.position.x, -1.86f, MouseTransform.position.z);
                }
            }
            if (Singletone.SelectedStage == Singletone.Stages.Junkyard)
            {
                if (IsDown)
                {
                    MouseTransform.position = new Vector3(MouseTransform.position.x, -3.8f, MouseTransform.position.z);
                }
            }

            if (!completed && !IsMouseTrapped)
            {
                // Example: a cat at x = 4 puts the mouse at x = 7, and the cat then moves to x =
                // 6, one unit short, over 1.5 seconds.
                MouseTransform.position = new Vector3(transform.position.x + 3, MouseTransform.position.y, MouseTransform.position.z);
                transform.DOLocalMove(new Vector3(MouseTransform.position.x - 1, transform.position.y, transform.position.z), 1.5f)
                    .OnComplete(() =>
                    {
                        isMouseDetected = true;
                        // Clears any coroutine still running on the cat before starting the catch
                        // timer.
                        StopAllCoroutines();
                        catAnimator.SetTrigger("blend");
                        catAnimator.SetTrigger("Eat");
                        StartCoroutine(WaitCatchRat(MouseTransform.gameObject));
                    });
            }
        });
    }
    // Update is called once per frame
    public float yVelocity = 0.0f;
    public float smoothTime = 0.3f;
    void Update()
    {
        // Height tracking runs only between game start and game over.
        if (_isgameover || !isGameStart)
            return;

        if (IsDown)
        {
            transform.position = new Vector3(transform.position.x, Mathf.SmoothDamp(transform.position.y, MinY, ref yVelocity, smoothTime), transform.position.z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, Mathf.SmoothDamp(transform.position.y, MaxY, ref yVelocity, smoothTime), transform.position.z);
        }
    }
}
