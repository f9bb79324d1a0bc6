using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

public class SoundTests
{
    [Fact]
    public void APlaylistOfOneTrackPlaysItAgainWhenItEnds()
    {
        using var host = new TestHost();
        var sound = SoundController.Instance;
        var track = new AudioClip("Track", 1f);
        sound.ActiveTracks = new List<AudioClip> { track };
        sound.PlayMusic();
        var run = new Thread(() => host.Run("wait 2")) { IsBackground = true };
        run.Start();
        Assert.True(run.Join(10000));
        Assert.True(sound.IsPlayingMusic(track));
    }

    [Fact]
    public void StopAfterACrossfadeStopsTheMusic()
    {
        using var host = new TestHost();
        var sound = SoundController.Instance;
        sound.PlayMusicWithCrossFade(sound.SpringTrack);
        host.Run("wait 2");
        sound.Stop();
        Assert.False(sound.MusicSource1.isPlaying || sound.MusicSource2.isPlaying);
    }

    [Fact]
    public void AFadedSoundReplacesAnotherAndStopsWithAFade()
    {
        using var host = new TestHost();
        var sound = SoundController.Instance;
        sound.PlaySoundWithFade(sound.SfxSource, sound.JingleLose);
        host.Run("wait 1.5");
        sound.PlaySoundWithFade(sound.SfxSource, sound.JingleWin);
        host.Run("wait 2.5");
        Assert.Same(sound.JingleWin, sound.SfxSource.clip);
        Assert.True(sound.SfxSource.isPlaying);
        sound.StopSoundWithFade(sound.SfxSource, sound.JingleWin);
        host.Run("wait 1.5");
        Assert.False(sound.SfxSource.isPlaying);
    }

    [Fact]
    public void AFadedSoundKeepsTheMusicThatTheOptionsMenuPaused()
    {
        using var host = TestHost.InLevel();
        var sound = SoundController.Instance;
        var track = sound.CurrentTrackIndex;
        host.Run("key Escape", "wait 1.5");
        sound.PlaySoundWithFade(sound.SfxSource, sound.JingleWin);
        host.Run("wait 1.5");
        Assert.Equal(track, sound.CurrentTrackIndex);
        Assert.False(sound.IsPlayingMusic(sound.ActiveTracks));
        host.Run("key Escape", "wait 1.5");
        Assert.True(sound.IsPlayingMusic(sound.ActiveTracks[track]));
    }
}
