using UnityEngine;
using Xunit;

public class CatTests : SceneTest
{
    public CatTests()
    {
        BuildRun();
        Engine.Frame();
        Events.OnGameStart.Invoke();
    }

    [Fact]
    public void CatTakesTheLowerLaneThenCatchesAndEatsALostMouse()
    {
        var lane = Make<BoxCollider2D>("Lane");
        lane.tag = "Direction";
        lane.gameObject.AddComponent<Direction>().IsDown = true;
        Cat.gameObject.SendMessage("OnTriggerEnter2D", lane);
        Run(2);
        Assert.True(Cat.catAnimator.GetBool("Run"));
        Assert.Equal(-3, Cat.transform.position.y, 2);

        Events.OnGameOver.Invoke(false);
        Assert.Equal(new Vector3(Cat.transform.position.x + 3, -2.97f, 0), Mouse.transform.position);
        Run(1.6f);
        Assert.Equal(Mouse.transform.position.x - 1, Cat.transform.position.x, 3);
        Assert.True(Cat.catAnimator.GetBool("Eat"));
        Assert.True(Mouse.gameObject.activeSelf);
        Run(1.8f);
        Assert.False(Mouse.gameObject.activeSelf);
        Assert.True(Cat.RatGameObject.activeSelf);
    }

    [Fact]
    public void TrappedMouseIsNotCaught()
    {
        CatController.IsMouseTrapped = true;
        Events.OnGameOver.Invoke(false);
        Run(4);
        Assert.Equal(-3, Cat.transform.position.x);
        Assert.Equal(new Vector3(0, -2, 0), Mouse.transform.position);
        Assert.True(Mouse.gameObject.activeSelf);
        Assert.False(Cat.RatGameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTheCatAndResumeRestartsItAtDoubleSpeed()
    {
        Events.OnGamePause.Invoke();
        Assert.Equal(0, Cat.catAnimator.speed);
        Events.OnGameResume.Invoke();
        Assert.Equal(1, Cat.catAnimator.speed);
        Assert.Equal(2, Time.timeScale);
    }
}
