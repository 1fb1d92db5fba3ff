/*
 * Applies and saves volume, quality, fullscreen and language through preferences, and restores
 * them into the UI controls at start. Language changes are broadcast through a static event that
 * localized texts and dropdowns subscribe to. IsRussian reads the saved language directly, so any
 * script can query it without a reference to this component.
 */
using UnityEngine;
using UnityEngine.UI;
using System; 

public class SettingsManager : MonoBehaviour
{
    [Header("Элементы UI (Перетащить сюда)")]
    public Slider volumeSlider;
    public Dropdown qualityDropdown;
    public Toggle fullscreenToggle;

    // Выпадающий список языков
    public Dropdown languageDropdown;

    // Событие для переключения текста во всей игре
    public static Action LanguageChangedEvent;

    void Start()
    {
        LoadSettings();
    }

    public void SetVolume(float volume)
    {
        // The value goes straight to the global listener volume and is saved under Volume.
        AudioListener.volume = volume;
        PlayerPrefs.SetFloat("Volume", volume);
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
        PlayerPrefs.SetInt("Quality", qualityIndex);
    }

    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
        PlayerPrefs.SetInt("Fullscreen", isFullscreen ? 1 : 0);
    }

    public void SetLanguage(int langIndex)
    {
        // Saved before the event fires, because the handlers read Language from preferences rather
        // than receiving it as an argument.
        PlayerPrefs.SetInt("Language", langIndex);
        // Если есть подписчики (наши тексты и кнопки), говорим им обновиться
        LanguageChangedEvent?.Invoke();
    }

    private void LoadSettings()
    {
        float savedVolume = PlayerPrefs.GetFloat("Volume", 1f);
        if(volumeSlider != null) volumeSlider.value = savedVolume;
        AudioListener.volume = savedVolume;

        // Quality defaults to index 2 when nothing has been saved.
        int savedQuality = PlayerPrefs.GetInt("Quality", 2);
        if(qualityDropdown != null) qualityDropdown.value = savedQuality;
        QualitySettings.SetQualityLevel(savedQuality);

        // ПЕРЕХОД НА ПОЛНЫЙ ЭКРАН ПО УМОЛЧАНИЮ (Если игрок запускает впервые)
        bool savedFullscreen = PlayerPrefs.GetInt("Fullscreen", 1) == 1; 
        if(fullscreenToggle != null) fullscreenToggle.isOn = savedFullscreen;
        Screen.fullScreen = savedFullscreen;

        int savedLang = PlayerPrefs.GetInt("Language", 0);
        // Here the language is only shown in the dropdown; localized texts read it themselves in
        // their own Awake.
        if(languageDropdown != null) languageDropdown.value = savedLang;
    }
    public static bool IsRussian()
    {
        // A stored 0 or a missing key means Russian, and every other index counts as English.
        return PlayerPrefs.GetInt("Language", 0) == 0;
    }
}
