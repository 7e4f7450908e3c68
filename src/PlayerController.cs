/*
 * Drives the player's jump from mouse button 0. A press while grounded launches, holding keeps the
 * upward velocity for up to jumpTime of physics time, and release ends the jump and counts it for
 * the selected stage. Update buffers presses and releases and checks the ground; FixedUpdate
 * consumes them and sets the Rigidbody2D velocity. The static grounded flag is shared with
 * PlayerScript, which supplies the jump sounds and effects.
 */
using UnityEngine;
using Assets.Scripts;

public class PlayerController : MonoBehaviour
{

    public float jumpForce;
    public float LowjumpForce;
    public float jumpTime;
    /// <summary>
    /// Remaining hold time: refilled on the ground, drained while the button is held, and zeroed on
    /// release.
    /// </summary>
    public float jumpTimeCounter;
    /// <summary>
    /// Overwritten every Update by an overlap circle at groundCheck against whatIsGround;
    /// PlayerScript.WaitPlay also reads it.
    /// </summary>
    public static bool grounded;
    public LayerMask whatIsGround;
    /// <summary>
    /// True from a release until the next takeoff; it blocks the hold boost and the in-air jump
    /// animation.
    /// </summary>
    public bool stoppedJumping;
    public Transform groundCheck;
    public float groundCheckRadius;
    Rigidbody2D rb;
    PlayerScript ps;
    BoxCollider2D boxCollider2D;
    bool isgameover;
    bool isGameStart;

    public Animator PlayerAnimator;
    RaycastHit raycastHit;
    bool isHighJump;
    bool isPressed, isReleased, isStepped;
    RaycastHit2D hit;
    // Use this for initialization
    void Start()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
        ps = GetComponent<PlayerScript>();
        rb = GetComponent<Rigidbody2D>();
        jumpTimeCounter = jumpTime;
		EventManager.Instance.OnGameOver.AddListener((b) => { isgameover = true; });
		EventManager.Instance.OnGameStart.AddListener(() => {isGameStart = true; });
    }

    // Update is called once per frame
    void Update()
    {
        if (isgameover || !isGameStart) return;
        // A press or release in a frame with no physics step is kept for the next step.
        if (!isStepped)
        {
            isPressed |= Input.GetMouseButtonDown(0);
            isReleased |= Input.GetMouseButtonUp(0);
        }
        isStepped = false;
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, whatIsGround);
        if (grounded)
        {
            // Landing refills the hold time for the next jump, but not while a jump whose hold time
            // is used up is still held.
            if (stoppedJumping || jumpTimeCounter > 0) jumpTimeCounter = jumpTime;
            PlayerAnimator.SetBool("jump", false);
        }
        else
        {
            if (!stoppedJumping)
            { 
                PlayerAnimator.SetBool("jump", true);
            }
        }
    }
    private void FixedUpdate()
    {
        isStepped = true;
        if (isgameover || !isGameStart)
        {
            // Zeroing velocity on every step keeps the body still before the start and after game
            // over.
            rb.velocity = Vector3.zero;
            return;
        }

        // GetMouseButtonDown catches a press in a frame that runs a physics step, and isPressed
        // catches one from a frame that did not. A press made in the air is cleared without
        // effect.
        if (Input.GetMouseButtonDown(0) || isPressed)
        {
            isPressed = false;
            if (grounded)
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpForce);
                ps.JumpPlayer();
                stoppedJumping = false;
            }

        }
        if (Input.GetMouseButton(0) && !stoppedJumping && jumpTimeCounter > 0)
        {
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            // Inside FixedUpdate this subtracts the fixed step; for example, jumpTime 0.3 with a
            // 0.02 step allows at most 15 boosted steps.
            jumpTimeCounter -= Time.deltaTime;
            // HighJumpPlayer runs once per jump, possibly on the takeoff step itself if the button
            // is still down; the flag resets on release.
            if (!isHighJump)
            {
                isHighJump = true;
                ps.HighJumpPlayer();
            }
        }
        if (Input.GetMouseButtonUp(0) || isReleased)
        {
            isReleased = false;
            // Only a jump that was still active is counted, and it bumps both the GameManager
            // counter and the gamedata counter for the current stage; other stages count nothing.
            if (!stoppedJumping)
            {
                if (Singletone.SelectedStage == Singletone.Stages.LivingRoom)
                {
                    GameManager.Instance.LivingJumps++;
                    GameManager.Instance.gamedata.LivingRoomJumps++;

                }
                else if (Singletone.SelectedStage == Singletone.Stages.Kitchen)
                {
                    GameManager.Instance.KitchenJumps++;
                    GameManager.Instance.gamedata.KitchenJumps++;

                }
                else if (Singletone.SelectedStage == Singletone.Stages.Junkyard)
                {
                    GameManager.Instance.JunkyardJumps++;
                    GameManager.Instance.gamedata.JunkyardJumps++;
                }
            }
            jumpTimeCounter = 0;
            stoppedJumping = true;
            isHighJump = false;
        }
    }
}
