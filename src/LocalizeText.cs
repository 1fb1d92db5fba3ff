using UnityEngine;
using UnityEngine.UI; // Обязательно для UI компонентов (Text)

[RequireComponent(typeof(Text))] // Гарантирует, что на этом же объекте обязательно есть компонент Text
public class LocalizeText : MonoBehaviour
{
    [TextArea]
    public string textRU; 
    
    [TextArea]
    public string textEN; 

    private Text textComponent; 

    /// <summary>
    /// Subscribed from Awake to OnDestroy rather than OnEnable, so hidden texts are also refreshed
    /// and already correct when they are shown.
    /// </summary>
    void Awake()
    {
        textComponent = GetComponent<Text>(); 
        
        SettingsManager.LanguageChangedEvent += UpdateText;
        
        UpdateText();
    }

    void OnDestroy() 
    { 
        SettingsManager.LanguageChangedEvent -= UpdateText; 
    }

    public void UpdateText()
    {
        int lang = PlayerPrefs.GetInt("Language", 0);
        
        // Language 0 uses textRU; any other value uses textEN.
        textComponent.text = (lang == 0) ? textRU : textEN;
    }
}
