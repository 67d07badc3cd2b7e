/*
 * Builds the resolution dropdown from Screen.resolutions, then restores the saved quality,
 * resolution and fullscreen choices, or defaults when none are saved. The Set methods apply a
 * value immediately. SaveSettings writes the dropdown values and fullscreen state under three
 * PlayerPrefs keys, which LoadSettings reads back. SetResolution indexes the array cached in
 * Start, so dropdown order and array order must stay the same.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;
using System;
public class SettingsMenu : MonoBehaviour
{
    public AudioMixer audioMixer;
    public TMP_Dropdown resolutionDropdown;
    public TMP_Dropdown qualityDropdown;
    Resolution[] resolutions;
    void Start()
    {
        resolutionDropdown.ClearOptions();
        List<string> options = new List<string>();
        resolutions = Screen.resolutions;

        int currentResolutionIndex = 0;

        for (int i = 0; i < resolutions.Length; i++)
        {
            // Adds one label such as 1920x1080 60Hz per array entry, so dropdown index i always
            // means resolutions[i].
            string option = resolutions[i].width + "x" + resolutions[i].height + " " + resolutions[i].refreshRate + "Hz";
            options.Add(option);
            // Only width and height are compared, so the last matching entry wins. With 60 Hz and
            // 144 Hz both at the current size, the later one's index is chosen.
            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionIndex = i;
                }
            }
        }
        resolutionDropdown.AddOptions(options);
        resolutionDropdown.RefreshShownValue();
        // Runs after the options exist, so the restored dropdown values have entries to select.
        LoadSettings(currentResolutionIndex);
    }
    public void SetVolume(float volume)
    {
        // The value reaches the mixer's exposed parameter volume unchanged; no scaling happens
        // here.
        audioMixer.SetFloat("volume", volume);
    }
    public void SetResolution(int resolutionIndex)
    {
        Resolution resolution = resolutions[resolutionIndex];
        // resolutionIndex must index the array cached in Start. The current fullscreen state is
        // kept.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }
    public void SetFullscreen(bool isFullscreen)
    {

        Screen.fullScreen = isFullscreen;
    }
    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
    }
    public void SaveSettings()
    {
        PlayerPrefs.SetInt("QualitySettingPreference", qualityDropdown.value);
        PlayerPrefs.SetInt("ResolutionPreference", resolutionDropdown.value);
        // Fullscreen is stored as 1 or 0.
        PlayerPrefs.SetInt("FullscreenPreference", Convert.ToInt32(Screen.fullScreen));
    }
    public void LoadSettings(int currentResolutionIndex)
    {
        if (PlayerPrefs.HasKey("QualitySettingPreference"))
        {
            qualityDropdown.value = PlayerPrefs.GetInt("QualitySettingPreference");
        }
        else
        {
            // Defaults when nothing is saved are quality index 3, the current screen's resolution
            // index, and windowed mode.
            qualityDropdown.value = 3;
        }
        if (PlayerPrefs.HasKey("ResolutionPreference"))
        {
            resolutionDropdown.value = PlayerPrefs.GetInt("ResolutionPreference");
        }
        else
        {
            resolutionDropdown.value = currentResolutionIndex;
        }
        if (PlayerPrefs.HasKey("FullscreenPreference"))
        {
            // Any non-zero stored value reads back as fullscreen.
            Screen.fullScreen = Convert.ToBoolean(PlayerPrefs.GetInt("FullscreenPreference"));
        }
        else
        {
            Screen.fullScreen = false;
        }
    }
}
