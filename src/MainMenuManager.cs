/*
 * Switches the main menu panels and passes launch choices to the game scene through preferences.
 * StartEndless chooses between an endless start and a phase 1 start, and WinGoal sets the first
 * goal. A normal start goes from the main panel to the tutorial, then to goal selection, then
 * loads the Game scene. The endless button is shown only once GameBeaten has been saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [Header("Панели меню")]
    public GameObject mainPanel; 
    public GameObject settingsPanel;
    public GameObject creditsPanel;
    public GameObject endlessButton;
    public GameObject tutorialPanel;
    public GameObject goalPanel;

    void Start()
    {
        // Показываем кнопку бесконечного режима, если игра уже пройдена
        if (PlayerPrefs.GetInt("GameBeaten", 0) == 1)
        {
            endlessButton.SetActive(true);
        }
        else
        {
            endlessButton.SetActive(false);
        }
    }
    public void PlayGame()
    {
        // The flag has to be cleared here because an earlier endless launch leaves it at 1, and
        // GameManager would then start in phase 4.
        PlayerPrefs.SetInt("StartEndless", 0); 
        mainPanel.SetActive(false);
        tutorialPanel.SetActive(true); // Включаем обучение
    }
    
    public void PlayEndless()
    {
        // An endless start skips the tutorial and goal choice, since phase 4 does not use a saved
        // goal.
        PlayerPrefs.SetInt("StartEndless", 1); 
        SceneManager.LoadScene("Game"); 
    }
    public void NextToGoalSelection()
    {
        tutorialPanel.SetActive(false);
        goalPanel.SetActive(true);
    }

    public void CloseTutorial()
    {
        tutorialPanel.SetActive(false);
        mainPanel.SetActive(true);
    }
    public void StartGameWithGoal(int targetAmount)
    {
        // The amount becomes phase 1's target when GameManager starts in the loaded scene.
        PlayerPrefs.SetInt("WinGoal", targetAmount);
        PlayerPrefs.Save();
        
        SceneManager.LoadScene("Game");
    }
    public void QuitGame()
    {
        Application.Quit();
    }

    public void OpenSettings()
    {
        mainPanel.SetActive(false);
        settingsPanel.SetActive(true);
    }

    public void CloseSettings()
    {
        settingsPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void OpenCredits()
    {
        mainPanel.SetActive(false);
        creditsPanel.SetActive(true);
    }

    public void CloseCredits()
    {
        creditsPanel.SetActive(false);
        mainPanel.SetActive(true);
    }
}
