using UnityEngine;
using Xunit;

public class ContactTests : SceneTest
{
    public ContactTests()
    {
        BuildRun();
        Engine.Frame();
        Events.OnGameStart.Invoke();
    }

    private void Hit(GameObject other) => Mouse.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));

    private void Enter(string name, string tag, GameObject parent = null)
    {
        var trigger = Make<BoxCollider2D>(name);
        trigger.tag = tag;
        trigger.transform.parent = parent?.transform;
        trigger.transform.position = new Vector3(1.5f, -2, 0);
        Mouse.gameObject.SendMessage("OnTriggerEnter2D", trigger);
    }

    [Fact]
    public void GroundPlaysOneFootstepAJumpAndTheSteelTapOnJunkyard()
    {
        Hit(Ground);
        Assert.True(Audio.FootStepSource.isPlaying);
        Assert.True(Mouse.Shadow.activeSelf);
        Audio.FootStepSource.Stop();
        Hit(Ground);
        Assert.False(Audio.FootStepSource.isPlaying);

        Singletone.SelectedStage = Singletone.Stages.Junkyard;
        Mouse.JumpPlayer();
        Hit(Ground);
        Assert.True(Audio.SteelTapSound.isPlaying);
        Assert.False(Audio.FootStepSource.isPlaying);
    }

    [Fact]
    public void FloorFallsAndLosesWithTheGameOverMusic()
    {
        Hit(new GameObject("Floor") { tag = "Floor" });
        Assert.True(Mouse.PlayerAnimator.GetBool("Fall"));
        Assert.Equal(1, Lost);
        Assert.Same(Audio.GameOverSound, Audio.soundSource.clip);
        Assert.True(Audio.soundSource.isPlaying);
        Assert.Equal(0.9f, Mouse.transform.localScale.x, 4);
    }

    [Fact]
    public void HomeWinsStopsTimeAndTheMouseStillShrinks()
    {
        Hit(new GameObject("Home") { tag = "Home" });
        Assert.Equal(1, Won);
        Assert.Equal(0, Time.timeScale);
        Run(0.3f);
        Assert.Equal(Vector3.zero, Mouse.transform.localScale);
        Assert.False(Cat.RatGameObject.activeSelf);
    }

    [Fact]
    public void TrolleyComesLooseWithASound()
    {
        var trolley = Child(new GameObject("Shelf"), "trali");
        Hit(trolley);
        Assert.Null(trolley.transform.parent);
        Assert.True(Audio.TroliSource.isPlaying);
    }

    [Fact]
    public void CarInTheCraneLiftsAndTheGameEnds()
    {
        var car = new GameObject("CarinCrane").AddComponent<Jaw>();
        car.UpY = 2;
        car.Duration = 1;
        Hit(car.gameObject);
        Assert.False(Mouse.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Lost);
        Run(1.1f);
        Assert.Equal(2, car.transform.localPosition.y);
        Assert.True(Audio.CraneSource.isPlaying);
    }

    [Fact]
    public void CheeseSetsStaminaToTwenty()
    {
        GameManager.Instance.StaminaSlider.value = 7;
        Enter("Cheese", "Cheese");
        Assert.Equal(20, GameManager.Instance.StaminaSlider.value);
        Assert.True(Audio.ObjectCollect.isPlaying);
    }

    [Fact]
    public void TrapCatchesTheMouseAndTheCatDoesNotEatIt()
    {
        var holder = new GameObject("TrapHolder");
        Enter("MouseTrap", "Trap", holder);
        Assert.True(CatController.IsMouseTrapped);
        Assert.Same(holder.transform, Mouse.transform.parent);
        Assert.Equal(1.5f, Mouse.transform.position.x);
        Assert.True(Mouse.Trap.activeSelf);
        Assert.Equal(1, Lost);
        Run(4);
        Assert.True(Mouse.gameObject.activeSelf);
        Assert.False(Cat.RatGameObject.activeSelf);
    }

    [Fact]
    public void SawShowsBloodAndRemovesTheMouse()
    {
        Enter("Saw", "Trap");
        Assert.True(GameManager.Instance.BloodSpatter.activeSelf);
        Assert.Equal(new Vector3(1.5f, -2, 0), GameManager.Instance.BloodSpatter.transform.position);
        Assert.False(Mouse.gameObject.activeSelf);
        Assert.True(Audio.BodyCutSound.isPlaying);
        Assert.Equal(1, Lost);
    }
}
