/*
 * Owns the run's money and stress. Each frame it subtracts rent and stress relief, scaled by time,
 * and it ends the run on bankruptcy or burnout or halts it when money reaches the phase goal.
 * Phases 1 to 3 raise the goal, the work mini-game's fakeChance and the rent, while phase 4 is an
 * endless mode with no goal; the starting phase comes from the StartEndless preference written by
 * the main menu. Other scripts read isPaused and isGameOver to freeze themselves, and they call
 * WorkAction and the addiction methods to change the economy. Game over and phase completion both
 * set timeScale to zero, and resume or scene loads restore it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem; 
using UnityEngine.SceneManagement; // ОБЯЗАТЕЛЬНО: Для перезагрузки и выхода

public class GameManager : MonoBehaviour
{
    [Header("Связи")]
    public WorkMiniGame workMiniGame;
    public SlotsManager slotsManager;

    [Header("Показатели")]
    public float money = 50f; 
    public float stress = 0f; 
    public float stressReliefPerSecond = 0f; 
    
    [Header("Баланс (Настройки)")]
    public float rentPerSecond = 3f; 
    public float moneyPerClick = 5f; 
    public float stressPerClick = 2f; 

    [Header("Интерфейс (UI)")]
    public Text moneyText; 
    public Text stressText; 

    [Header("Экраны конца игры/Фаз")]
    public GameObject mainPanel; 
    public GameObject gameOverPanel; 
    public Text gameOverReasonText; 

    public GameObject winPanel;
    public Text winAmountText; 
    public Text continueButtonText; // Текст на кнопке (Продолжить / Рестарт)
    
    public GameObject phoneObject; 
    
    // Добавляем ссылку на меню паузы
    [Header("Пауза")]
    public GameObject pauseMenu;
    public GameObject settingsMenu;

    // Система фаз
    private int currentPhase = 1;
    private int targetWinGoal = 10000;
    private bool isEndlessMode = false;
    
    public bool isPaused = false;
    public bool isGameOver = false;

    private int matchWinsCounter = 0; 

    void Start()
    {
        // Time scale persists across scene loads, so it is set back to normal here.
        Time.timeScale = 1f; 
        
        int startEndless = PlayerPrefs.GetInt("StartEndless", 0);
        
        if (startEndless == 1)
        {
            // Starting directly in phase 4 applies only that phase's changes to the inspector
            // defaults; for example, rent 3 becomes 9 without the doubling from phase 3.
            SetPhase(4);
        }
        else
        {
            SetPhase(1);
        }
    }

    void Update()
    {
        // Escape is read before the pause check below so it can also unpause, and it is ignored
        // once the run has ended.
        if (!isGameOver && Keyboard.current != null && Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            if (isPaused)
            {
                // Если пытаемся выйти, а открыты настройки - закрываем их
                if (settingsMenu.activeSelf) CloseSettings();
                else ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }

        // Rent, relief, UI updates and end checks all stop while paused or ended, and deltaTime is
        // zero then anyway because timeScale is zero.
        if (isGameOver || isPaused) return;

        // Rent accrues per second of scaled time: at 3 per second, one minute costs 180.
        money -= rentPerSecond * Time.deltaTime;
        stress -= stressReliefPerSecond * Time.deltaTime; 
        if (stress < 0) stress = 0; 

        if (isEndlessMode)
        {
            moneyText.text = "$" + Mathf.RoundToInt(money).ToString();
        }
        else
        {
            moneyText.text = "$" + Mathf.RoundToInt(money).ToString() + " / $" + targetWinGoal.ToString();
        }

        string stressHeader = SettingsManager.IsRussian() ? "СТРЕСС: " : "STRESS: ";
        stressText.text = stressHeader + Mathf.RoundToInt(stress).ToString() + "%";

        // Money is checked first, so if both limits are crossed in the same frame the reason shown
        // is bankruptcy.
        if (money < 0) GameOver(SettingsManager.IsRussian() ? "БАНКРОТСТВО" : "BANKRUPT");
        else if (stress >= 100) GameOver(SettingsManager.IsRussian() ? "ВЫГОРАНИЕ" : "BURNOUT");

        // A run that just ended is not also won.
        if (!isGameOver && !isEndlessMode && money >= targetWinGoal)
        {
            PhaseComplete();
        }
    }

    private void SetPhase(int phase)
    {
        currentPhase = phase;

        if (phase == 1)
        {
            // Phase 1's goal is the one picked in the menu, or 10000 if none was saved.
            targetWinGoal = PlayerPrefs.GetInt("WinGoal", 10000);
            workMiniGame.fakeChance = 0.0f;  
            slotsManager.stressRelief = 15f; 
        }
        else if (phase == 2)
        {
            targetWinGoal = 50000;
            workMiniGame.fakeChance = 0.15f; 
            slotsManager.stressRelief = 8f;  
            AudioManager.instance.PlaySound(AudioManager.instance.errorSound);
        }
        else if (phase == 3)
        {
            targetWinGoal = 1000000; 
            workMiniGame.fakeChance = 0.30f; 
            // Rent multipliers stack on the current value: from 3, phase 3 gives 6 and phase 4
            // then gives 18.
            rentPerSecond *= 2f;             
            AudioManager.instance.PlaySound(AudioManager.instance.errorSound);
        }
        else if (phase == 4)
        {
            // Endless mode drops the goal from the money text and disables phase completion in
            // Update.
            isEndlessMode = true; 
            workMiniGame.fakeChance = 0.40f; 
            rentPerSecond *= 3f;             
        }
    }

    private void PhaseComplete()
    {
        // Reuses the game-over flag so Update, input and other scripts stay frozen while the
        // choice panel is shown.
        isGameOver = true; 
        Time.timeScale = 0f;

        if (phoneObject != null) phoneObject.SetActive(false);
        if (mainPanel != null) mainPanel.SetActive(false);

        // Finishing phase 3 saves GameBeaten, which the main menu reads to show the endless
        // button.
        if (currentPhase == 3) 
        {
            PlayerPrefs.SetInt("GameBeaten", 1);
            PlayerPrefs.Save();

            string endTextRU = "ПОЗДРАВЛЯЮ С МИЛЛИОНОМ!\nВы преодолели ломку к казино и смогли получить желанную сумму.\nК сожалению, деньги это не главное. Гонясь за ними, вы потеряли всё самое важное: жену, детей, друзей, родителей, квартиру, машину.\n\nТеперь вы один.";
            string endTextEN = "CONGRATULATIONS ON THE MILLION!\nYou beat the addiction and got the money.\nUnfortunately, money isn't everything. Chasing it, you lost what mattered most: wife, kids, friends, parents, home, car.\n\nNow you are alone.";
            
            winAmountText.text = SettingsManager.IsRussian() ? endTextRU : endTextEN;
            continueButtonText.text = SettingsManager.IsRussian() ? "БЕСКОНЕЧНЫЙ РЕЖИМ" : "ENDLESS MODE";
        }
        else
        {
            string winTextRU = "ЦЕЛЬ ДОСТИГНУТА!";
            string winTextEN = "GOAL REACHED!";
            string choiceRU = "ЗАБРАТЬ ДЕНЬГИ ИЛИ РИСКНУТЬ?";
            string choiceEN = "CASH OUT OR RISK IT?";

            winAmountText.text = (SettingsManager.IsRussian() ? winTextRU : winTextEN) + "\n" + (SettingsManager.IsRussian() ? choiceRU : choiceEN);
        }

        winPanel.SetActive(true);
    }

    public void ContinueToNextPhase()
    {
        // Phase 4 has no successor, so from phase 3 this call moves the run into endless mode.
        if (currentPhase >= 4) return;

        SetPhase(currentPhase + 1);
        isGameOver = false;
        Time.timeScale = 1f;

        winPanel.SetActive(false);
        mainPanel.SetActive(true);
        
        if (phoneObject != null) phoneObject.SetActive(true);
    }

    public void WorkAction()
    {
        if (isGameOver || isPaused) return;

        money += moneyPerClick;
        stress += stressPerClick;
    }

    public void AddMatchAddiction()
    {
        if (isGameOver) return;
        matchWinsCounter++;
        // Every tenth call raises stress per work click by one and restarts the count.
        if (matchWinsCounter >= 10)
        {
            stressPerClick += 1f; 
            matchWinsCounter = 0; 
        }
    }

    public void AddJackpotAddiction()
    {
        if (isGameOver) return;
        stressPerClick += 1f; 
    }

    private void GameOver(string reason)
    {
        isGameOver = true;
        Time.timeScale = 0f; 
        
        if (phoneObject != null) phoneObject.SetActive(false);
        if (mainPanel != null) mainPanel.SetActive(false);

        gameOverReasonText.text = reason; 
        gameOverPanel.SetActive(true);
    }

    public void RestartGame()
    {
        Time.timeScale = 1f; 
        // Reloading the scene rebuilds all state, but time scale must be restored first because it
        // survives the load.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void GoToMainMenu()
    {
        Time.timeScale = 1f; 
        SceneManager.LoadScene("MainMenu"); 
    }
    // --- ПАУЗА ---
    public void PauseGame()
    {
        isPaused = true;
        Time.timeScale = 0f;
        pauseMenu.SetActive(true);
    }

    public void ResumeGame()
    {
        isPaused = false;
        Time.timeScale = 1f;
        pauseMenu.SetActive(false);
    }

    // Управление вложенным меню настроек
    public void OpenSettings() { settingsMenu.SetActive(true); }
    public void CloseSettings() { settingsMenu.SetActive(false); }
}
