using UnityEngine;
using Xunit;

public class CameraZoomTests : SceneTest
{
    private readonly Camera _camera;

    public CameraZoomTests()
    {
        _camera = Camera.main;
        _camera.gameObject.AddComponent<CameraFollowScript>();
        Engine.Frame();
    }

    [Fact]
    public void ZDepthEffectZoomsInToFiftyFiveAndResetBackToSixty()
    {
        Events.OnZDepthEffect.Invoke();
        Run(3);
        Assert.Equal(55, _camera.fieldOfView, 1);
        Assert.True(Audio.ZdepthSource.isPlaying);

        Events.OnResetZDepthEffect.Invoke();
        Run(3);
        Assert.Equal(60, _camera.fieldOfView, 1);
    }

    [Theory]
    [InlineData(Singletone.Stages.Junkyard, 60)]
    [InlineData(Singletone.Stages.Kitchen, 55)]
    public void GameOverZoomsBackOutOnJunkyardOnly(Singletone.Stages stage, float fieldOfView)
    {
        Singletone.SelectedStage = stage;
        Events.OnZDepthEffect.Invoke();
        Run(3);
        Audio.ZdepthSource.Stop();

        Events.OnGameOver.Invoke(false);
        Run(3);
        Assert.Equal(fieldOfView, _camera.fieldOfView, 1);
        Assert.True(Audio.ZdepthSource.isPlaying);
    }
}
