/*
 * Rebuilds a dropdown's option labels from a Russian or an English list whenever the shared
 * language event fires, and keeps the selected index across the rebuild.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(Dropdown))] 
public class LocalizeDropdown : MonoBehaviour
{
    [Header("Варианты на Русском (по порядку)")]
    public List<string> optionsRU; 

    [Header("Варианты на Английском (по порядку)")]
    public List<string> optionsEN; 

    private Dropdown dropdown;

    void Awake()
    {
        dropdown = GetComponent<Dropdown>(); 
        // The handler is added here and removed in OnDestroy so the static event never calls into
        // a destroyed component.
        SettingsManager.LanguageChangedEvent += UpdateDropdown; 
        UpdateDropdown(); 
    }

    void OnDestroy() 
    { 
        SettingsManager.LanguageChangedEvent -= UpdateDropdown; 
    }

    public void UpdateDropdown()
    {
        // Language 0 means Russian and any other value means English, which matches
        // SettingsManager.IsRussian.
        int lang = PlayerPrefs.GetInt("Language", 0); 
        int currentVal = dropdown.value; 

        dropdown.ClearOptions(); 

        if (lang == 0) 
            dropdown.AddOptions(optionsRU); 
        else
            dropdown.AddOptions(optionsEN); 

        // Only the index survives the rebuild, so both lists must list their options in the same
        // order.
        dropdown.value = currentVal; 
        dropdown.RefreshShownValue(); 
    }
}
