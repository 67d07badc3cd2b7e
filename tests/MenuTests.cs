/*
 * Plays the main menu scene "Glav Meny" through text commands and checks engine state and printed
 * output. Each test reloads the scene. The Play constructor empties PlayerPrefs, so settings start
 * from their defaults unless a test saves them first. Scene loads are counted by their printed
 * "scene ... loaded" lines.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void PlayHidesTheMenuGrowsTheBarAndLoadsTheRunAfterTenSeconds()
    {
        // The ten seconds are split into 5 and 5.1 so the halfway state can be checked. At 5 s
        // nothing has loaded yet; at 10.1 s the run has loaded exactly once.
        Do("load Glav Meny", "click GameLogic PlayPressed", "wait 5");
        Assert.False(Engine.Find("Menu").activeSelf);
        Assert.Equal("(70.80, 1.00, -10.00)", At("MenuCamera").position.ToString());
        // Halfway through, the bar's x scale is checked to one decimal.
        Assert.Equal(20, At("ProgressBar").localScale.x, 1);
        Assert.Equal(0, Count("scene SampleScene loaded"));

        Do("wait 5.1");
        Assert.Equal(1, Count("scene SampleScene loaded"));
        // Respawn belongs to SampleScene, so finding it shows that the run's objects now exist.
        Assert.NotNull(Engine.Find("Respawn"));
    }

    [Fact]
    public void SettingsOpensAndGoesBackAndExitQuits()
    {
        Do("load Glav Meny", "click GameLogic Settings");
        Assert.True(Engine.Find("SettingsPanel").activeSelf);
        Assert.False(Engine.Find("Menu").activeSelf);
        // Settings moves the camera to x -70.8, and ExitSettings puts it back at exactly 0.
        Assert.Equal(-70.8f, At("MenuCamera").position.x, 3);

        Do("click GameLogic ExitSettings");
        Assert.False(Engine.Find("SettingsPanel").activeSelf);
        Assert.True(Engine.Find("Menu").activeSelf);
        Assert.Equal(0, At("MenuCamera").position.x);

        Do("click GameLogic ExitPressed");
        // The constructor resets Engine.quit, so true here can only come from ExitPressed.
        Assert.True(Engine.quit);
        Assert.Contains("quit", output.ToString());
    }

    [Fact]
    public void SettingsStartFromDefaultsThenRestoreWhatWasSaved()
    {
        Do("load Glav Meny");
        var resolution = Get<TMP_Dropdown>("ResolutionDropdown");
        // With nothing saved, the dropdown lists three resolutions and selects index 1.
        Assert.Equal(new[] { "1280x720 60Hz", "1920x1080 60Hz", "2560x1440 60Hz" }, resolution.options);
        Assert.Equal(1, resolution.value);
        Assert.Equal(3, QualitySettings.level);
        Assert.False(Screen.fullScreen);

        Do("click SettingsMenu SetVolume -20", "set QualityDropdown value 5", "set ResolutionDropdown value 2",
            "click SettingsMenu SetFullscreen true", "click SettingsMenu SaveSettings");
        Get<SettingsMenu>("SettingsMenu").audioMixer.GetFloat("volume", out float volume);
        Assert.Equal(-20, volume);
        Assert.Equal(5, QualitySettings.level);
        Assert.Equal(2560, Screen.width);

        // Changing the live settings before reloading means the values checked afterwards can only
        // come from what SaveSettings stored in PlayerPrefs.
        QualitySettings.SetQualityLevel(0);
        Screen.fullScreen = false;
        Screen.currentResolution = Screen.resolutions[1];
        Do("load Glav Meny");
        Assert.Equal(5, QualitySettings.level);
        Assert.Equal(2, Get<TMP_Dropdown>("ResolutionDropdown").value);
        Assert.Equal(2560, Screen.width);
        Assert.True(Screen.fullScreen);
    }
}
