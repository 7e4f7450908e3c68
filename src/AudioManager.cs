/*
 * Central audio service reached through the static instance. Background music runs on one lazily
 * created source, a looping effect on a second, and one-shot effects on sources assigned in the
 * Inspector. The static isSoundOn and isMusicOn flags gate playback, and the two toggle handlers
 * flip them and swap the button sprite. When a source reference is null, a new GameObject with an
 * AudioSource is created under the main camera and used in its place.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the on/off choice is shared by every AudioManager and survives scene loads for
    /// the life of the process.
    /// </summary>
    public static bool isSoundOn = true;
    public static bool isMusicOn = true;

    public static AudioManager instance;
    public Sprite soundBtnEnabledImage, soundBtnDisabledImage;
    public Sprite musicBtnEnabledImage, musicBtnDisabledImage;
    [HideInInspector]
    public AudioSource sfxSource;
    [HideInInspector]
    public AudioSource soundSource;

    public AudioClip Beep;
    public AudioClip Go;
    public AudioClip MainMenuSound;
    public AudioClip LivingRoomSound;
    public AudioClip JunkyardSound;
    public AudioClip GameOverSound;
    public AudioClip KitchenSound;
    public AudioClip JumpSound;
    public AudioClip FootStepSound;
    public AudioClip MouseTrapSound;
    public AudioClip MouseHitFloorSound;
    public AudioClip ObjectCollectionSound;
    public AudioClip SpoonSound;
    public AudioClip CutterSound;
    public AudioClip TrolliSound;
    public AudioClip BodyCutclip;
    public AudioClip Craneclip;
    public AudioClip SteelTapclip;
    public AudioClip LightFlikckeringGame;
    public AudioClip CameraEffect;
    public AudioClip BtnClickclip;
    public AudioClip CloseClip;

    public AudioSource JumpSoundSource;
    public AudioSource TrapSource;
    public AudioSource ZdepthSource;
    public AudioSource FootStepSource;
    public AudioSource ObjectCollect;
    public AudioSource TroliSource;
    public AudioSource SpoonCollect;
    public AudioSource CutterSource;
    public AudioSource BodyCutSound;
    public AudioSource CraneSource;
    public AudioSource SteelTapSound;
    public AudioSource BtnClickSound;
    public AudioSource CloseBtnSound;
    public AudioSource BeepSoundSource;

    private void Awake()
    {
        // Only the first AudioManager to wake becomes instance; a later one stays alive but is
        // never reached through it.
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// With music on, a source with a nonzero playback time resumes with UnPause, continuing from
    /// where stopSingle paused it; otherwise Play starts it. With music off the clip is only
    /// assigned, set to loop, so MusicToggling can start it later.
    /// </summary>
    public void PlaySingleBG(AudioClip clip, float volume, bool loop)
    {
        if (isMusicOn)
        {
            soundSource = checkNullAudioSource(soundSource);
            setAudioPref(soundSource, clip, loop, volume);
            if (soundSource.time != 0)
            {
                soundSource.UnPause();
            }
            else
            {
                soundSource.Play();
            }
        }
        else
        {
            soundSource = checkNullAudioSource(soundSource);
            setAudioPref(soundSource, clip, true, volume);
        }
    }

    /// <summary>
    /// Gated by isMusicOn, like background music; the clip always loops, and Play is called only
    /// when the source is not already playing.
    /// </summary>
    public void PlaySingleSFX(AudioClip clip, float volume)
    {
        if (isMusicOn)
        {

            sfxSource = checkNullAudioSource(sfxSource);
            setAudioPref(sfxSource, clip, true, volume);
            if (!sfxSource.isPlaying)
            {
                sfxSource.Play();
            }
        }
        else
        {
            sfxSource = checkNullAudioSource(sfxSource);
            setAudioPref(sfxSource, clip, true, volume);
        }
    }
    //Function to Set Properties of Single musicClip
    void setAudioPref(AudioSource source, AudioClip clip, bool loop, float volume)
    {

        // Setting a component's name renames its GameObject after the clip; a null clip throws
        // here.
        source.name = clip.name;
        source.playOnAwake = true;
        source.loop = loop;
        source.volume = volume;
        source.clip = clip;
    }

    /// <summary>
    /// Plays the clip already assigned to the source, only when sound is on and the source is idle,
    /// so a repeat call while it sounds does nothing.
    /// </summary>
    public void PlayOnShot(AudioClip clip, float volume, AudioSource source)
    {
        if (isSoundOn)
        {
            source = checkNullAudioSource(source);
            if (!source.isPlaying)
            {
                source.Play();
            }
        }
    }
    /// <summary>
    /// Pauses rather than stops, so the playback time is kept for PlaySingleBG to resume.
    /// </summary>
    public void stopSingle()
    {
        if (soundSource != null && soundSource.isPlaying)
        {
            soundSource.Pause();
        }

    }
    public void stopSFx(AudioSource source)
    {
        if (source != null)
            source.Stop();
    }
    public void stopExtraSFx(AudioSource source)
    {
        if (source != null)
        {
            source.Stop();
        }
    }
    public void resumeBGSound()
    {
        if (isSoundOn)
        {
            if (soundSource != null)
            {
            }
        }
    }
    public void resumeFuseSound()
    {
        if (isSoundOn)
        {
        }
    }
    /// <summary>
    /// The new source is a child of the main camera, so it follows it; with no camera tagged
    /// MainCamera, Camera.main is null and this throws.
    /// </summary>
    AudioSource checkNullAudioSource(AudioSource audio)
    {
        if (audio == null)
        {

            GameObject g = new GameObject();
            AudioSource a = g.AddComponent<AudioSource>();
            g.transform.parent = Camera.main.transform;
            return a;
        }
        return audio;
    }
    /// <summary>
    /// Flips the sound flag and shows the sprite for the new state; sources already playing keep
    /// playing.
    /// </summary>
    public void SoundToggling(Button button)
    {
        Sprite img;
        if (isSoundOn == false)
        {
            img = soundBtnEnabledImage;
            isSoundOn = true;
        }
        else
        {
            img = soundBtnDisabledImage;
            isSoundOn = false;
        }
        button.GetComponent<Image>().sprite = img;
    }
    /// <summary>
    /// Turning music off pauses the background source; turning it on plays it only if it exists and
    /// is idle.
    /// </summary>
    public void MusicToggling(Button button)
    {
        Sprite img;
        if (isMusicOn)
        {
            img = musicBtnDisabledImage;
            isMusicOn = false;
            stopSingle();
        }
        else
        {
            img = musicBtnEnabledImage;
            isMusicOn = true;
            if (soundSource != null)
            {
                if (!soundSource.isPlaying)
                {
                    soundSource.Play();
                }
            }
        }
        button.GetComponent<Image>().sprite = img;
    }
}
