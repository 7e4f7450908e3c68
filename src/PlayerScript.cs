/*
 * Handles the player's contacts and game-over outcomes: landing sounds and shadow on Ground, a
 * fall onto Floor, reaching Home, traps, the crane car and cheese pickups. Losing outcomes go
 * through GameOver, which makes the body kinematic, plays the game-over music and invokes
 * OnGameOver(false), while reaching Home invokes OnGameOver(true) directly. PlayerController calls
 * JumpPlayer and HighJumpPlayer, which re-arm the landing sound. Several paths change
 * Time.timeScale, freezing it at 0 or setting it to 2.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PlayerScript : MonoBehaviour
{
    public Animator PlayerAnimator;
    public GameObject Shadow;
    public GameObject DeathShadow;
    public Animator CatAnimator;
    bool _isGameStart;
    public float MaxSize;
    Rigidbody2D rigidbody2d;
    public float MaxYOnFall;
    public float MaxOnFall;
    public bool isHome;
    public float Speed;
    private string msg;
    /// <summary>
    /// True from a landing sound until the next jump, so repeated Ground contacts in between stay
    /// silent.
    /// </summary>
    bool isGroundSoundPlaying;
    bool isCollideWithFloor;
    public GameObject Trap;
    public GameObject PoofEffect;


    // Use this for initialization
    void Start()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();

        Assets.Scripts.EventManager.Instance.OnGameStart.AddListener(() =>
        {
            _isGameStart = true;
            PlayerAnimator.SetTrigger("Run");
        });



        Assets.Scripts.EventManager.Instance.OnGameOver.AddListener((b) =>
        {

        });
    }
    /// <summary>
    /// Waits for PlayerController's shared grounded flag, then clears the jump animation flag.
    /// </summary>
    IEnumerator WaitPlay()
    {
        yield return new WaitUntil(() => PlayerController.grounded);
        PlayerAnimator.SetBool("jump", false);
    }




    void OnCollisionEnter2D(Collision2D col)
    {

        // No landing sound or shadow plays while time is frozen or before the run has started.
        if (col.gameObject.tag == "Ground" && Time.timeScale > 0f && _isGameStart)
        {
            if (!isGroundSoundPlaying)
            {
                Shadow.SetActive(true);

                isGroundSoundPlaying = true;

                if (Singletone.SelectedStage == Singletone.Stages.Junkyard)
                {
                    AudioManager.instance.PlayOnShot(AudioManager.instance.SteelTapclip, 1f,
                        AudioManager.instance.SteelTapSound);

                }
                else
                    AudioManager.instance.PlayOnShot(AudioManager.instance.FootStepSound, 1f,
                        AudioManager.instance.FootStepSource);

            }

        }

        // Reacts to the first Floor contact only; each scale axis shrinks by 0.1, so 1 becomes
        // 0.9.
        if (col.gameObject.tag == "Floor" && !isCollideWithFloor)
        {
            isCollideWithFloor = true;
            DeathShadow.SetActive(false);
            Shadow.SetActive(false);
            PlayerAnimator.SetTrigger("Fall");
            GameOver();
            transform.localScale = new Vector3(transform.localScale.x - 0.1f, transform.localScale.y - 0.1f, transform.localScale.z - 0.1f);
        }
        if (col.gameObject.tag == "Home")
        {
            isHome = true;
            // Time is frozen, so SetUpdate(true) runs the shrink on unscaled time, taking the
            // player to zero scale over 0.2 real seconds.
            Time.timeScale = 0;
            rigidbody2d.isKinematic = true;
            rigidbody2d.simulated = false;
            transform.DOScale(0f, 0.2f).SetEase(Ease.Linear).SetUpdate(true);
            Assets.Scripts.EventManager.Instance.OnGameOver.Invoke(true);

        }
        if (col.gameObject.name == "trali" || col.gameObject.name == "BurnedTyre")
        {
            // Detached from its parent, so the object no longer follows the parent's transform.
            col.transform.parent = null;
            AudioManager.instance.PlayOnShot(AudioManager.instance.TrolliSound, 1f, AudioManager.instance.TroliSource);
        }
        if (col.gameObject.name == "CarinCrane")
        {

            // The crane jaw is sent up, the player is hidden and time is frozen before the cat
            // animations and game over run.
            col.gameObject.GetComponent<Jaw>().MoveUp();
            gameObject.SetActive(false);
            Time.timeScale = 0f;
            AudioManager.instance.PlayOnShot(AudioManager.instance.Craneclip, 1f, AudioManager.instance.CraneSource);
            CatAnimator.SetTrigger("blend");
            CatAnimator.SetTrigger("End");
            GameOver();




        }

    }

    void GameOver()
    {
        rigidbody2d.isKinematic = true;
        AudioManager.instance.PlaySingleBG(AudioManager.instance.GameOverSound, 1, false);
        Assets.Scripts.EventManager.Instance.OnGameOver.Invoke(false);
    }
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {
            Shadow.SetActive(false);
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Cheese")
        {
            col.gameObject.SetActive(false);
            // Sets the stamina slider to 20 rather than adding to it.
            GameManager.Instance.StaminaSlider.value = 20f;
            AudioManager.instance.PlayOnShot(AudioManager.instance.ObjectCollectionSound, 1f, AudioManager.instance.ObjectCollect);
        }
        if (col.gameObject.tag == "Trap")
        {
            // The static flag shares the trapped state with CatController.
            CatController.IsMouseTrapped = true;

            rigidbody2d.simulated = false;
            // Taking the trap's parent makes the player move with whatever carries the trap.
            transform.parent = col.transform.parent;
            if (col.gameObject.name != "Saw")
            {
                col.gameObject.SetActive(false);
                Trap.SetActive(true);
                rigidbody2d.isKinematic = true;
                // Only the x coordinate snaps to the trap, so the player keeps its height and
                // depth.
                transform.position = new Vector3(col.transform.position.x, transform.position.y, transform.position.z);
                transform.GetChild(0).localEulerAngles = new Vector3(0, 150.05f, 0f);
                AudioManager.instance.PlayOnShot(AudioManager.instance.ObjectCollectionSound, 1f, AudioManager.instance.TrapSource);
            }
            // The saw hides the player instead of showing the trap object.
            if (col.gameObject.name == "Saw")
            {
                AudioManager.instance.PlayOnShot(AudioManager.instance.BodyCutclip, 1f, AudioManager.instance.BodyCutSound);
                GameManager.Instance.ShowBloodSpatter(col.gameObject.transform.position);
                gameObject.SetActive(false);
            }

            // The end animations set timeScale to 2 before GameOver runs.
            OnGameOverPlayRatTrapAnimation();
            GameOver();
        }


    }

    public void OnGameOverPlayRatTrapAnimation()
    {
        Time.timeScale = 2;
        PlayerAnimator.SetTrigger("End");
        PlayerAnimator.SetBool("jump", false);

        CatAnimator.SetTrigger("blend");
        CatAnimator.SetTrigger("End");

    }

    public void JumpPlayer()
    {
        isGroundSoundPlaying = false;
        AudioManager.instance.PlayOnShot(AudioManager.instance.JumpSound, 1f, AudioManager.instance.JumpSoundSource);
    }
    /// <summary>
    /// Holds the running poof coroutine, so a new high jump stops it and restarts the 3-second
    /// timer.
    /// </summary>
    IEnumerator hidePoof;
    public void HighJumpPlayer()
    {
        isGroundSoundPlaying = false;
        if (hidePoof != null) StopCoroutine(hidePoof);
        hidePoof = HidePoofEffect();
        StartCoroutine(hidePoof);
        AudioManager.instance.PlayOnShot(AudioManager.instance.JumpSound, 1f, AudioManager.instance.JumpSoundSource);
    }
    IEnumerator HidePoofEffect()
    {
        // Turning it off and then on restarts the effect even if it is already showing.
        // WaitForSecondsRealtime keeps the 3 seconds unaffected by a timeScale of 0 or 2.
        PoofEffect.SetActive(false);
        PoofEffect.SetActive(true);
        yield return new WaitForSecondsRealtime(3f);
        PoofEffect.SetActive(false);
    }
}
