/*
 * Drives the in-game settings panel and checks both the live effect of each button and that the
 * choices survive a restart and a UserPrefs.Load. The on/off settings are pairs of buttons:
 * clicking one removes it and shows its counterpart, so each step must click the button currently
 * shown. Volume moves in steps with VolumeUp and VolumeDown, and the expected source volume is
 * CurrentVolume divided by 19, applied to both the background and animal sources.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class SettingsTests : GameTest
{
    const string Panel = "Canvas/MainMenu/Setting/";

    /// <summary>
    /// Starts past the tutorial and opens the Settings tab from the HUD menu. Both tests begin
    /// here.
    /// </summary>
    void OpenSettings()
    {
        PlayAfterTutorial();
        Do("send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/SettingsTab Click");
    }

    [Fact]
    public void TheSettingsSwitchSoundMusicShadowsBloodVolumeQualityAndCamera()
    {
        OpenSettings();
        SoundManager sound = Object.FindObjectOfType<SoundManager>();
        Do("send " + Panel + "SoundOff Click", "send " + Panel + "MusicOff Click", "send " + Panel + "ShadowOn Click",
            "send " + Panel + "BloodOn Click", "send " + Panel + "VolumeDown Click", "send " + Panel + "High Click", "send " + Panel + "Free Click");
        // Clicking SoundOff is expected to replace it with SoundOn, so only the counterpart can
        // still be found.
        Assert.NotNull(Find(Panel + "SoundOn"));
        Assert.Null(Find(Panel + "SoundOff"));
        Assert.NotNull(Find(Panel + "ShadowOff"));
        Assert.NotNull(Find(Panel + "BloodOff"));
        Assert.True(sound.EffectSoundSource.mute);
        Assert.True(sound.BackgroundSoundSource.mute);
        // One VolumeDown from the starting level gives 18 of 19 steps, 18/19 ≈ 0.9474, compared to
        // four decimal places.
        Assert.Equal(18f / 19f, sound.BackgroundSoundSource.volume, 4);
        Assert.Equal(18f / 19f, sound.AnimalSoundSource.volume, 4);
        Assert.Equal(LightShadows.None, Get<Light>("Sun").shadows);
        Assert.False(Get<QualitySetting>("LevelManager").Blood);
        // High is expected to set quality level 2, shown by the High button's selected sprite
        // while Low returns to its up sprite.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal("high-selected", Get<Image>(Panel + "High").sprite.name);
        Assert.Equal("low-up", Get<Image>(Panel + "Low").sprite.name);
        Assert.True(Camera.main.GetComponent<SmoothFollow>().Free);
        Assert.Equal("free-selected", Get<Image>(Panel + "Free").sprite.name);

        Restart();
        sound = Object.FindObjectOfType<SoundManager>();
        Assert.True(sound.EffectSoundSource.mute);
        Assert.True(sound.BackgroundSoundSource.mute);
        Assert.Equal(18f / 19f, sound.BackgroundSoundSource.volume, 4);
        Assert.Equal(LightShadows.None, Get<Light>("Sun").shadows);
        Assert.False(Get<QualitySetting>("LevelManager").Blood);
        // After the restart the panel has to be opened again before sound and shadows can be
        // switched back on.
        Do("send Canvas/Quest/Quit Click", "send Canvas/InGameHud/StatusHud/Menu Click", "send Canvas/MainMenu/SettingsTab Click",
            "send " + Panel + "SoundOn Click", "send " + Panel + "ShadowOff Click");
        Assert.False(sound.EffectSoundSource.mute);
        Assert.Equal(18, System.Array.FindAll(Get<VolumeSetting>(Panel + "Volume").AllBars, bar => bar.alpha == 1f).Length);
        Assert.Equal(LightShadows.Soft, Get<Light>("Sun").shadows);
        // Reloading reads the stored flags, so this checks that the toggles were saved and not
        // just applied.
        UserPrefs.Load();
        Assert.True(UserPrefs.isSound && UserPrefs.isShadow);
        Assert.False(UserPrefs.isMusic || UserPrefs.isBlood);
        NoErrors();
    }

    [Fact]
    public void EachVolumeStepLightsOrDarkensOneBar()
    {
        OpenSettings();
        VolumeSetting volume = Get<VolumeSetting>(Panel + "Volume");
        // An up and then a down from the starting level of 19 still lights 18 bars, so an up at
        // the top does not go past 19.
        Do("send " + Panel + "VolumeUp Click", "send " + Panel + "VolumeDown Click");
        Assert.Equal(18, System.Array.FindAll(volume.AllBars, bar => bar.alpha == 1f).Length);
        Do("send " + Panel + "VolumeUp Click");
        Assert.Equal(19, volume.CurrentVolume);
        Assert.Equal(19, System.Array.FindAll(volume.AllBars, bar => bar.alpha == 1f).Length);
        // At 19 of 19 steps the background volume is exactly 1.
        Assert.Equal(1f, Object.FindObjectOfType<SoundManager>().BackgroundSoundSource.volume);
        NoErrors();
    }
}
