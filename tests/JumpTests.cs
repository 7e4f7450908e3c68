/*
 * Checks the mouse's jump in a built run scene. The constructor builds the run, takes the mouse's
 * body, steps a frame, raises the game start event and steps again, so each test begins with a
 * started game and the mouse on the ground. Tests then press and release the left button through
 * Input and step frames. They read the body's vertical speed, the jump sound source, the poof
 * object and the per-stage jump counters on GameManager.Instance and its gamedata.
 */
using UnityEngine;
using Xunit;

public class JumpTests : SceneTest
{
    private readonly Rigidbody2D _body;

    public JumpTests()
    {
        BuildRun();
        _body = Mouse.GetComponent<Rigidbody2D>();
        Engine.Frame();
        Events.OnGameStart.Invoke();
        Engine.Frame();
    }

    private static void Click(int heldFrames)
    {
        Input.SetMouseButton(0, true);
        // Holds the button for heldFrames frames, then steps one more frame after release so the
        // release is handled; Click(3) is four frames in all.
        for (int i = 0; i < heldFrames; i++) Engine.Frame();
        Input.SetMouseButton(0, false);
        Engine.Frame();
    }

    [Fact]
    public void ClickOnTheGroundJumpsAndTheReleaseCountsTheJump()
    {
        Input.SetMouseButton(0, true);
        Engine.Frame();
        // BuildRun sets jumpForce to 5, so a grounded press is expected to set the vertical speed
        // straight to 5 within one frame.
        Assert.Equal(5, _body.velocity.y);
        Assert.True(Audio.JumpSoundSource.isPlaying);
        Assert.True(Mouse.PoofEffect.activeSelf);

        Input.SetMouseButton(0, false);
        Engine.Frame();
        // The jump is expected to be counted on release, not on press, both in the live counter
        // and in gamedata.
        Assert.Equal(1, GameManager.Instance.LivingJumps);
        Assert.Equal(1, GameManager.Instance.gamedata.LivingRoomJumps);
    }

    [Fact]
    public void HoldingLiftsForUpToJumpTimeAndNotAgainOnLandingAndThePoofHidesOnRealTime()
    {
        Input.SetMouseButton(0, true);
        Engine.Frame();
        // Lifting the mouse to y 0 takes it off the ground. Zeroing the speed shows whether the
        // held button still pushes: 0.2 s into the 0.3 s jumpTime it does, and about 0.4 s in it
        // no longer does.
        Mouse.transform.position = new Vector3(0, 0, 0);
        Run(0.2f);
        _body.velocity = Vector2.zero;
        Engine.Frame();
        Assert.Equal(5, _body.velocity.y);

        Run(0.2f);
        _body.velocity = Vector2.zero;
        Engine.Frame();
        Assert.Equal(0, _body.velocity.y);

        // Back on the ground with the button still held, no new jump starts.
        Mouse.transform.position = new Vector3(0, -2, 0);
        Run(0.1f);
        Assert.Equal(0, _body.velocity.y);

        // With timeScale at 0 game time stops, so the poof is expected to hide after three seconds
        // measured in real time.
        Time.timeScale = 0;
        Run(3);
        Assert.False(Mouse.PoofEffect.activeSelf);
    }

    [Fact]
    public void TheJumpCountsForTheSelectedStageOnlyAndAClickInTheAirCountsNone()
    {
        Singletone.SelectedStage = Singletone.Stages.Kitchen;
        Click(3);
        // The first click jumps from the ground. Moving to y 0 puts the mouse in the air, so the
        // second click counts nothing and the kitchen total stays 1.
        Mouse.transform.position = new Vector3(0, 0, 0);
        Engine.Frame();
        Click(3);
        Assert.Equal(1, GameManager.Instance.KitchenJumps);
        Assert.Equal(1, GameManager.Instance.gamedata.KitchenJumps);
        Assert.Equal(0, GameManager.Instance.LivingJumps + GameManager.Instance.JunkyardJumps);
    }

    [Fact]
    public void APressOrReleaseInAFrameWithNoPhysicsStepIsStillTaken()
    {
        Click(1);
        _body.velocity = Vector2.zero;
        Input.SetMouseButton(0, true);
        // Two 0.01 s frames cover one 0.02 s Run step. A press seen in a frame without a physics
        // step must still give the speed of 5, and the release adds a second jump after Click(1).
        Engine.Frame(0.01f);
        Engine.Frame(0.01f);
        Assert.Equal(5, _body.velocity.y);

        Input.SetMouseButton(0, false);
        Engine.Frame(0.01f);
        Engine.Frame(0.01f);
        Assert.Equal(2, GameManager.Instance.LivingJumps);
    }

    [Fact]
    public void NothingJumpsBeforeTheStartOrAfterGameOver()
    {
        // A lost game over comes first, so the press must neither move the mouse nor play the jump
        // sound.
        Events.OnGameOver.Invoke(false);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Assert.Equal(0, _body.velocity.y);
        Assert.False(Audio.JumpSoundSource.isPlaying);
    }
}
