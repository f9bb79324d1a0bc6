/*
 * Plays background music and sound effects for the whole game from one instance that Awake
 * publishes in Instance. Music uses two sources. firstAudioSourceIsPlaying picks the active one:
 * plain fades work on it alone, while cross-fades start the other source and flip the flag.
 * InitTracks builds the ActiveTracks playlist with CurrentTrackIndex as its cursor, and Update
 * advances or reshuffles it when a playlist or season track ends. The shared IsPaused flag makes
 * the next play call resume with UnPause instead of restarting, and effects go through SfxSource
 * as one-shots or as a single looping clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Random = System.Random;

public class SoundController : MonoBehaviour
{
    /// <summary>
    /// Set when a fade ends in Pause. Every play path reads it to choose UnPause over Play and then
    /// clears it, and Update checks it so that a paused track is not treated as finished.
    /// </summary>
    private bool IsPaused = false;
    public static SoundController Instance;

    [Header("General properties")] public AudioMixer AudioMixer;
    public bool SoundEnabled;
    public bool MusicEnabled;

    /// <summary>
    /// True means MusicSource1 is active and MusicSource2 is the spare; only a cross-fade flips it.
    /// </summary>
    private bool firstAudioSourceIsPlaying = true;

    [Header("Sources")] public AudioSource MusicSource1;
    public AudioSource MusicSource2;
    public AudioSource SfxSource;

    [Header("Music clips")] public AudioClip MainTheme;
    public AudioClip CriticalSituation;
    public List<AudioClip> GettingStartedTracks;
    public List<AudioClip> AtmosphereTracks;
    public AudioClip SpringTrack;
    public AudioClip SummerTrack;
    public AudioClip AutumnTrack;
    public AudioClip WinterTrack;
    /// <summary>
    /// Filled by InitTracks and reordered by ShuffleTracks; CurrentTrackIndex points into it and
    /// must stay below its Count.
    /// </summary>
    public List<AudioClip> ActiveTracks;
    public int CurrentTrackIndex;

    [Header("Game - Environment")] 
    public AudioClip Environment_Rain;
    public AudioClip Environment_Snow;

    [Header("Game - General")] 
    public AudioClip PlaceMapObject;
    public AudioClip RemoveMapObject;
    public AudioClip PlaceConnection;
    public AudioClip RemoveConnection;
    public AudioClip NonAllowedConnection;
	public AudioClip IndustryIdle;
    public AudioClip IndustryInProduction;
    public AudioClip Money;
    public AudioClip ChooseResource;

    [Header("Game - Cities")] 
    public AudioClip PlaceNewCity;
    public AudioClip WorkerCity_Environment_Small;
    public AudioClip WorkerCity_Environment_Medium;
    public AudioClip WorkerCity_Environment_Large;
    public AudioClip ScienceCity_Environment_Small;
    public AudioClip ScienceCity_Environment_Medium;
    public AudioClip ScienceCity_Environment_Large;
    public AudioClip WorkerCityUpgrade;
    public AudioClip ScienceCityUpgrade;
    public AudioClip Ship;
	
	[Header("Game - Trade buildings")]
    public AudioClip StoneMining_1;
    public AudioClip StoneMining_2;
    public AudioClip StoneMining_3;
	
	    [Header("Game - Jingles")] public AudioClip JingleLose;
    public AudioClip JingleWin;

    [Header("UI - Buttons")] 
    public AudioClip ActionButtonHover;
    public AudioClip UIButtonClick;
    public AudioClip UIButtonHover;
    public AudioClip UIButtonUpgrade;
    public AudioClip DragResource;
    public AudioClip DragReleaseResource;
    public AudioClip Speed_Default;
    public AudioClip Speed_2x;
    public AudioClip Speed_4x;

    [Header("UI - Notifications")] 
    public AudioClip Notification_Information;
    public AudioClip Notification_Advice;
    public AudioClip Notification_Danger;
    public AudioClip Notification_ShipHasArrived;
    public AudioClip Notification_ExhaustedResource;
    public AudioClip Notification_ResourceRecovered;
    public AudioClip MonthIsOver;
    public AudioClip NewItemEffect;

    [Header("UI - General")] 
    public AudioClip UISlide;
    public AudioClip UITurnCard;

    /// <summary>
    /// Floor used by MapVolume for any nonzero setting; muteDecibel is returned only for a setting
    /// of zero.
    /// </summary>
    [SerializeField] private float lowestDecibel = -20f;
    [SerializeField, ReadOnly] private float muteDecibel = -80f;

    /// <summary>
    /// Both properties look only at the active source's clip, so Update can tell whether the music
    /// that stopped belongs to the playlist or the seasons, rather than to another clip such as
    /// MainTheme.
    /// </summary>
    private bool IsPlayingTracks => ActiveTracks.Contains(GetActiveAudioSource().clip);
    private bool IsPlayingSeasonTrack => GetActiveAudioSource().clip == SpringTrack ||
                                         GetActiveAudioSource().clip == SummerTrack ||
                                         GetActiveAudioSource().clip == AutumnTrack ||
                                         GetActiveAudioSource().clip == WinterTrack;

    /// <summary>
    /// Mirror of GetNewAudioSource: whichever source this returns, that one returns the other.
    /// </summary>
    private AudioSource GetActiveAudioSource()
    {
        return !firstAudioSourceIsPlaying ? MusicSource2 : MusicSource1;
    }

    private AudioSource GetNewAudioSource()
    {
        return !firstAudioSourceIsPlaying ? MusicSource1 : MusicSource2;
    }

    /// <summary>
    /// If the source is playing, fades it out linearly over transitionTime and then stops it and
    /// clears its clip, or pauses it, depending on mediaMode; a source that is not playing is just
    /// set to volume zero. If newClip is given, it is then loaded and faded in from zero towards
    /// the music volume setting. Example: with a setting of 0.8 and 1 s, the fade-out sets 0.4 at
    /// 0.5 s.
    /// </summary>
    private IEnumerator UpdateMusicWithFade(AudioSource activeSource, AudioClip newClip, float transitionTime,
        MediaMode mediaMode = MediaMode.Stop)
    {
        var transitionValue = 0.0f;
        
        
        if (activeSource.isPlaying == false)
        {
            activeSource.volume = 0f;
        }
        else
        {
            transitionValue = 0.0f;
            while (transitionValue < transitionTime)
            {
                activeSource.volume = GlobalDataController.Instance.Settings.Music.Volume *
                                      (1.0f - transitionValue / transitionTime);
                yield return null;
                transitionValue += Time.deltaTime;
            }

            if (mediaMode == MediaMode.Stop)
            {
                activeSource.Stop();
                IsPaused = false;
                activeSource.clip = null;
            }

            if (mediaMode == MediaMode.Pause)
            {
                activeSource.Pause();
                IsPaused = true;
            }
        }

        // After a Pause this resumes with UnPause, otherwise it starts with Play; either way
        // IsPaused is cleared before the fade-in.
        if (newClip != null)
        {
            activeSource.clip = newClip;
            if (IsPaused == false)
                activeSource.Play();
            else
                activeSource.UnPause();
            IsPaused = false;

            transitionValue = 0.0f;
            while (transitionValue < transitionTime)
            {
                activeSource.volume = GlobalDataController.Instance.Settings.Music.Volume *
                                      (transitionValue / transitionTime);
                yield return null;
                transitionValue += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Each frame the old source gets the volume setting minus the elapsed fraction, and the new
    /// source gets the setting minus that, which equals the elapsed fraction. Example: with a
    /// setting of 0.8 and 1 s, at 0.5 s the old source is at 0.3 and the new one at 0.5. The old
    /// source is stopped at the end.
    /// </summary>
    private IEnumerator UpdateMusicWithCrossFade(AudioSource activeSource, AudioSource newSource,
        float transitionTime = 1.0f)
    {
        float transitionValue = 0f;
        while (transitionValue < transitionTime)
        {
            activeSource.volume = GlobalDataController.Instance.Settings.Music.Volume -
                                  transitionValue / transitionTime;
            newSource.volume = GlobalDataController.Instance.Settings.Music.Volume -
                               activeSource.volume;
            yield return null;
            transitionValue += Time.deltaTime;
        }

        activeSource.Stop();
    }

    /// <summary>
    /// Fades the caller's source out only if it is playing a different clip. It then starts newClip
    /// at volume zero with the given loop flag and ramps it to the sound volume setting times
    /// volume. With a null newClip it only fades out and stops.
    /// </summary>
    private IEnumerator UpdateSoundWithFade(AudioSource source, AudioClip newClip, float volume, bool playLooped,
        float transitionTime)
    {
        float transitionValue = 0f;
        if (source.isPlaying && source.clip != newClip)
        {
            transitionValue = 0.0f;
            while (transitionValue < transitionTime)
            {
                source.volume = GlobalDataController.Instance.Settings.Sound.Volume *
                                (1.0f - transitionValue / transitionTime);
                yield return null;
                transitionValue += Time.deltaTime;
            }

            source.Stop();
        }

        if (newClip != null)
        {
            source.clip = newClip;
            source.volume = 0f;
            source.loop = playLooped;
            source.Play();

            transitionValue = 0f;
            while (transitionValue < transitionTime)
            {
                // A destroyed Unity object compares equal to null, so this ends the ramp if the
                // source's object goes away mid-fade.
                if (source == null)
                    break;

                source.volume = GlobalDataController.Instance.Settings.Sound.Volume *
                                (transitionValue / transitionTime) * volume;
                yield return null;
                transitionValue += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Reshuffles until the first entry differs from lastTrack, so the same clip is not heard twice
    /// in a row. The Any check ends the loop when every entry equals lastTrack, which would
    /// otherwise repeat forever. The list must not be empty, since First throws on an empty
    /// sequence, and the cursor is reset to 0.
    /// </summary>
    private void ShuffleTracks(AudioClip lastTrack)
    {
        do
        {
            ActiveTracks = Helper.Randomize(ActiveTracks).ToList();
            CurrentTrackIndex = 0;
        } while (ActiveTracks.First() == lastTrack && ActiveTracks.Any(track => track != lastTrack));
    }

    /// <summary>
    /// Plays the track under the cursor without fading; does nothing when music is off or the
    /// playlist is null or empty.
    /// </summary>
    public void PlayMusic()
    {
        if (!MusicEnabled || ActiveTracks == null || !ActiveTracks.Any())
            return;

        PlayMusic(ActiveTracks[CurrentTrackIndex]);
    }

    /// <summary>
    /// Puts clip on the active source at the full music volume at once, resuming rather than
    /// restarting if a fade left it paused.
    /// </summary>
    public void PlayMusic(AudioClip clip)
    {
        if (!MusicEnabled)
            return;

        AudioSource activeSource = GetActiveAudioSource();

        activeSource.clip = clip;
        activeSource.volume = GlobalDataController.Instance.Settings.Music.Volume;
        if (IsPaused == false)
            activeSource.Play();
        else
            activeSource.UnPause();
        IsPaused = false;
    }

    /// <summary>
    /// At game start, shuffles the first three getting-started clips and keeps one as the opener.
    /// The other two are mixed with the first three atmosphere clips, that group is shuffled, and
    /// the opener goes in front, so three of each give six tracks. Otherwise all clips of both
    /// lists are shuffled together. The lists are read through Instance, so Awake must have run,
    /// and at game start at least one getting-started clip is needed.
    /// </summary>
    public void InitTracks(bool isGameStart = true)
    {
        
        var tmpTracks = new List<AudioClip>();

        if (isGameStart)
        {
            var tmpGettingStartedTracks = Instance?.GettingStartedTracks.Take(3).ToList();
            tmpGettingStartedTracks = Helper.Randomize(tmpGettingStartedTracks).ToList();
            var gettingStartedClip = tmpGettingStartedTracks[0];
            tmpGettingStartedTracks.RemoveAt(0);
            tmpTracks.AddRange(tmpGettingStartedTracks);
            tmpTracks.AddRange(Instance?.AtmosphereTracks.Take(3));
            tmpTracks = Helper.Randomize(tmpTracks).ToList();
            tmpTracks.Insert(0, gettingStartedClip);
        }
        else
        {
            tmpTracks.AddRange(Instance?.GettingStartedTracks);
            tmpTracks.AddRange(Instance?.AtmosphereTracks);
            tmpTracks = Helper.Randomize(tmpTracks).ToList();
            
        }

        ActiveTracks.Clear();
        ActiveTracks = tmpTracks;
        CurrentTrackIndex = 0;
    }

    /// <summary>
    /// Uses the track under the cursor, so the index must be within ActiveTracks.
    /// </summary>
    public void PlayMusicWithFade(float transitionTime = 1.0f, MediaMode mediaMode = MediaMode.Stop)
    {
        PlayMusicWithFade(ActiveTracks[CurrentTrackIndex], transitionTime, mediaMode);
    }

    /// <summary>
    /// The null check comes after the MusicEnabled check, so with music off a null clip is ignored
    /// rather than thrown.
    /// </summary>
    public void PlayMusicWithFade(AudioClip clip, float transitionTime = 1.0f, MediaMode mediaMode = MediaMode.Stop)
    {
        if (!MusicEnabled)
            return;

        if (clip == null)
            throw new Exception("AudioClip not found!");

        AudioSource activeSource = GetActiveAudioSource();
        
        StartCoroutine(UpdateMusicWithFade(activeSource, clip, transitionTime, mediaMode));
    }

    /// <summary>
    /// When the cursor sits on the last track, ShuffleTracks resets it to 0 on a new order that
    /// does not start with that track. Otherwise the track at the current index is cross-faded in
    /// as it is.
    /// </summary>
    public void PlayMusicWithCrossFade(float transitionTime = 1.0f)
    {
        if (!MusicEnabled)
            return;

        if (CurrentTrackIndex + 1 >= ActiveTracks.Count)
        {
            ShuffleTracks(ActiveTracks.Last());
        }

        PlayMusicWithCrossFade(ActiveTracks[CurrentTrackIndex], transitionTime);
    }

    public void PlayMusicWithCrossFade(AudioClip clip, float transitionTime = 1.0f)
    {
        if (!MusicEnabled)
            return;

        if (clip == null)
            throw new Exception("AudioClip not found!");

        // Both sources are read before the flag flips, so the coroutine keeps the outgoing source
        // while GetActiveAudioSource already returns the incoming one.
        AudioSource currentActiveSource = GetActiveAudioSource();
        AudioSource newAudioSource = GetNewAudioSource();
        firstAudioSourceIsPlaying = !firstAudioSourceIsPlaying;

        newAudioSource.clip = clip;
        if (IsPaused == false)
            newAudioSource.Play();
        else
            newAudioSource.UnPause();
        IsPaused = false;
        
        StartCoroutine(UpdateMusicWithCrossFade(currentActiveSource, newAudioSource, transitionTime));
    }

    /// <summary>
    /// True only if the active source holds this clip and is playing; a paused source counts as not
    /// playing.
    /// </summary>
    public bool IsPlayingMusic(AudioClip clip)
    {
        AudioSource currentActiveSource = GetActiveAudioSource();
        return currentActiveSource.clip == clip && currentActiveSource.isPlaying;
    }

    public bool IsPlayingMusic(List<AudioClip> clips)
    {
        AudioSource currentActiveSource = GetActiveAudioSource();
        return clips.Contains(currentActiveSource.clip) && currentActiveSource.isPlaying;
    }

    /// <summary>
    /// Stops both music sources without fading and clears the pause flag, so the next play call
    /// restarts instead of resuming.
    /// </summary>
    public void Stop()
    {
        MusicSource1.Stop();
        MusicSource2.Stop();
        IsPaused = false;
    }

    public void StopMusicWithFade(float transitionTime = 1.0f)
    {
        AudioSource activeSource = GetActiveAudioSource();
        StartCoroutine(UpdateMusicWithFade(activeSource, null, transitionTime, MediaMode.Stop));
    }
    
    /// <summary>
    /// Sets IsPaused when the fade ends, so the next play call resumes the same clip.
    /// </summary>
    public void PauseMusicWithFade(float transitionTime = 1.0f)
    {
        var activeSource = GetActiveAudioSource();
        StartCoroutine(UpdateMusicWithFade(activeSource, null, transitionTime, MediaMode.Pause));
    }

    public void PlaySound(AudioClip soundClip, bool playLooped = false)
    {
        PlaySound(soundClip, 1f, playLooped);
    }

    /// <summary>
    /// One-shots overlap on SfxSource, with volume as a scale. A looped clip replaces whatever
    /// SfxSource was looping and gets the sound volume setting times volume. A null clip is ignored
    /// here, while the fade variants throw.
    /// </summary>
    public void PlaySound(AudioClip soundClip, float volume, bool playLooped = false)
    {
        if (!SoundEnabled || soundClip == null)
            return;

        if (!playLooped)
        {
            SfxSource.loop = false;
            SfxSource.PlayOneShot(soundClip, volume);
        }
        else
        {
            SfxSource.clip = soundClip;
            SfxSource.volume = GlobalDataController.Instance.Settings.Sound.Volume * volume;
            SfxSource.loop = true;
            SfxSource.Play();
        }
    }

    public void PlaySoundWithFade(AudioSource source, AudioClip soundClip,
        bool playLooped = false)
    {
        PlaySoundWithFade(source, soundClip, 1f, playLooped);
    }
    
    public void PlaySoundWithFade(AudioSource source, AudioClip soundClip, float volume,
        bool playLooped = false, float transitionTime = 1.0f)
    {
        if (!SoundEnabled)
            return;

        if (soundClip == null)
            throw new Exception("AudioClip not found!");

        StartCoroutine(UpdateSoundWithFade(source, soundClip, volume, playLooped, transitionTime));
    }

    /// <summary>
    /// Passes a null clip, so the coroutine only fades source out and stops it, and only if it is
    /// playing.
    /// </summary>
    public void StopSoundWithFade(AudioSource source, AudioClip soundClip, float transitionTime = 1.0f)
    {
        StartCoroutine(UpdateSoundWithFade(source, null, 0f, false, transitionTime));
    }

    /// <summary>
    /// Converts a 0..1 setting to decibels. Zero gives muteDecibel; otherwise the percentage is
    /// truncated to an int and scaled linearly from lowestDecibel up to 0. Example with -20: 0.5
    /// gives 50, then 4 * 50 / 20 = 10, so -10 dB, and 1 gives 0 dB. A nonzero value under 0.01
    /// truncates to 0 and yields -20, not the mute level.
    /// </summary>
    public float MapVolume(float volume)
    {
        if (Mathf.Abs(volume) < Single.Epsilon)
            return muteDecibel;

        return lowestDecibel + (-lowestDecibel / 5 * (int) (volume * 100) / 20f);
    }

    /// <summary>
    /// Keeps this object across scene loads and publishes it; any later instance's Awake would
    /// overwrite Instance.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    /// <summary>
    /// When the active source has stopped on a playlist or season clip and no pause is pending,
    /// moves the cursor to the next track. At the end of the list it reshuffles, avoiding a repeat
    /// of the last track, and then fades the new track in.
    /// </summary>
    private void Update()
    {
        if (!MusicEnabled)
            return;

        var activeSource = GetActiveAudioSource();
        if (IsPlayingTracks || IsPlayingSeasonTrack)
        {
            if (!activeSource.isPlaying && activeSource.clip != null && !IsPaused)
            {
                // Read before ShuffleTracks reorders the list, so the no-repeat check compares
                // against the last track of the pass that just ended.
                var lastTrack = ActiveTracks.Last();

                if (CurrentTrackIndex + 1 < ActiveTracks.Count)
                {
                    CurrentTrackIndex++;
                    PlayMusicWithFade();
                }
                else
                {
                    ShuffleTracks(lastTrack);
                    PlayMusicWithFade();
                }
            }
        }
    }
}
