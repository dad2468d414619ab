/*
 * Builds a MusicManager in a fresh engine, turns music and sound off, resets the engine and checks
 * that both settings survive the restart and mute the manager's two sources and an effect source
 * made afterwards.
 */
using UnityEngine;
using Xunit;

public class MusicManagerTests : World
{
    static MusicManager Start()
    {
        MusicManager music = null;
        // The manager and its clip are created inside EngineHost.Build, and the local is returned
        // once Build has run the callback.
        EngineHost.Build(() =>
        {
            music = new GameObject("MusicManager").AddComponent<MusicManager>();
            music.clip = AudioClip.Create("Menu", 60);
        });
        return music;
    }

    [Fact]
    public void TogglesAreStoredAndSilenceTheirSourcesAfterARestart()
    {
        MusicManager music = Start();
        Assert.True(music.getMusicIsOn() && music.getSoundIsOn());
        music.ToggleMusic();
        music.ToggleSound();

        EngineHost.Reset();
        music = Start();
        // This effect source is created after the restored manager, so the Step must reach it too
        // for the mute check below to hold.
        AudioSource effect = new GameObject("effect").AddComponent<AudioSource>();
        EngineHost.Step();
        Assert.False(music.getMusicIsOn() || music.getSoundIsOn());
        Assert.True(music.myAudioSource_0.mute && music.myAudioSource_1.mute && effect.mute);

        // Turning music back on unmutes both of the manager's sources, but the effect stays muted
        // because sound is still off.
        music.ToggleMusic();
        Assert.False(music.myAudioSource_0.mute || music.myAudioSource_1.mute);
        Assert.True(effect.mute);
    }
}
