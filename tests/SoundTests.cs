/*
 * Checks AudioManager's music and sound toggles, background tracks and one-shots. It uses a button
 * with an image so each toggle can swap the sprite between four named sprites. PlaySingleBG plays
 * through soundSource, PlaySingleSFX through sfxSource, and PlayOnShot through the source it is
 * given. With music off, tracks and effects are loaded but not played; with sound off, one-shots
 * play nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests : SceneTest
{
    private readonly Button _button = Make<Button>("Button");
    private readonly Image _image;

    public SoundTests()
    {
        _image = _button.gameObject.AddComponent<Image>();
        Audio.musicBtnEnabledImage = new Sprite { name = "music on" };
        Audio.musicBtnDisabledImage = new Sprite { name = "music off" };
        Audio.soundBtnEnabledImage = new Sprite { name = "sound on" };
        Audio.soundBtnDisabledImage = new Sprite { name = "sound off" };
    }

    [Fact]
    public void MusicPausedByTogglingResumesWhereItStoppedAndTheButtonFollows()
    {
        Audio.PlaySingleBG(Audio.LivingRoomSound, 0.5f, true);
        Assert.True(Audio.soundSource.isPlaying);
        Assert.Same(Audio.LivingRoomSound, Audio.soundSource.clip);
        Run(1);
        // Toggling after one second pauses the track. Toggling again a second later resumes it at
        // time 1, not 2, so paused time is not counted.
        Audio.MusicToggling(_button);
        Assert.False(Audio.soundSource.isPlaying);
        Assert.Same(Audio.musicBtnDisabledImage, _image.sprite);

        Run(1);
        Audio.MusicToggling(_button);
        Assert.True(Audio.soundSource.isPlaying);
        Assert.Equal(1, Audio.soundSource.time, 3);
        Assert.Same(Audio.musicBtnEnabledImage, _image.sprite);
    }

    [Fact]
    public void ATrackPlayedAgainAfterStopSingleResumesWhereItStopped()
    {
        Audio.PlaySingleBG(Audio.KitchenSound, 1, true);
        Run(1);
        // After stopSingle, playing the same clip again resumes at 1 s. Loop follows the new
        // call's false, and the source is expected to carry the clip's name.
        Audio.stopSingle();
        Run(1);
        Audio.PlaySingleBG(Audio.KitchenSound, 1, false);
        Assert.True(Audio.soundSource.isPlaying);
        Assert.Equal(1, Audio.soundSource.time, 3);
        Assert.False(Audio.soundSource.loop);
        Assert.Equal("KitchenSound", Audio.soundSource.name);
    }

    [Fact]
    public void WithMusicOffTracksAreLoadedLoopedButNotPlayed()
    {
        Audio.MusicToggling(_button);
        // With music off the track is loaded but not played, and loop stays true even though false
        // was passed. The effect clip is set on sfxSource but not played.
        Audio.PlaySingleBG(Audio.GameOverSound, 1, false);
        Audio.PlaySingleSFX(Audio.LightFlikckeringGame, 1);
        Assert.False(Audio.soundSource.isPlaying);
        Assert.True(Audio.soundSource.loop);
        Assert.False(Audio.sfxSource.isPlaying);
        Assert.Same(Audio.LightFlikckeringGame, Audio.sfxSource.clip);

        Audio.MusicToggling(_button);
        // Turning music back on starts the track that was already loaded.
        Assert.True(Audio.soundSource.isPlaying);
        Audio.PlaySingleSFX(Audio.LightFlikckeringGame, 1);
        Assert.True(Audio.sfxSource.isPlaying);
    }

    [Fact]
    public void WithSoundOffOneShotsPlayNothingAndTheButtonFollows()
    {
        // Sound toggling shows the disabled sprite and keeps one-shots silent until it is toggled
        // back.
        Audio.SoundToggling(_button);
        Assert.Same(Audio.soundBtnDisabledImage, _image.sprite);
        Audio.PlayOnShot(Audio.JumpSound, 1, Audio.JumpSoundSource);
        Assert.False(Audio.JumpSoundSource.isPlaying);

        Audio.SoundToggling(_button);
        Assert.Same(Audio.soundBtnEnabledImage, _image.sprite);
        Audio.PlayOnShot(Audio.JumpSound, 1, Audio.JumpSoundSource);
        Assert.True(Audio.JumpSoundSource.isPlaying);
    }

    [Fact]
    public void AMissingSourceIsMadeUnderTheMainCamera()
    {
        // With soundSource null, PlaySingleBG makes a new source as a child of the main camera.
        Audio.soundSource = null;
        Audio.PlaySingleBG(Audio.MainMenuSound, 1, true);
        Assert.Same(Camera.main.transform, Audio.soundSource.transform.parent);
        Assert.True(Audio.soundSource.isPlaying);

        // A null source for a one-shot also makes a new source there, the camera's second child.
        Audio.PlayOnShot(Audio.Beep, 1, null);
        Assert.Equal(2, Camera.main.transform.childCount);
        Assert.True(Camera.main.transform.GetChild(1).GetComponent<AudioSource>().isPlaying);
    }
}
