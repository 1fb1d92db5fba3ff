/*
 * Runs a three-reel slot machine. Spin checks and charges the cost, lowers stress, then starts
 * SpinRoutine, which animates the reels and hands the results to CheckWin for payout. isSpinning
 * and the disabled spin and home buttons keep a second spin or an exit from starting while one
 * runs. Money and stress live on the shared GameManager. Every label picks Russian or English
 * through SettingsManager at the moment it is written.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SlotsManager : MonoBehaviour
{
    [Header("Настройки")]
    public int spinCost = 10;
    public float stressRelief = 15f;
    /// <summary>
    /// Scales how fast spin time passes, so 2.0 finishes the two-second spin in about one real
    /// second.
    /// </summary>
    public float spinSpeedMultiplier = 1.0f; // Сделали переменной, чтобы можно было ускорить в инспекторе

    private string[] symbols = { "1", "6", "3", "7", "2", "4", "5", "8", "9" };
    
    [Header("UI Элементы")]
    public Text[] slotsText;
    public Text infoText;
    public Button spinButton;
    public Button homeButton;
    public Text spinButtonText; // Добавили ссылку на текст самой кнопки

    public GameManager gameManager;
    private bool isSpinning = false;

    void Start()
    {
        // Builds the label from the current language and cost, e.g. cost 10 in English gives "SPIN
        // ($10)". It only reads these when called, so a later change needs another call.
        UpdatePriceUI();
    }

    public void UpdatePriceUI()
    {
        string spinText = SettingsManager.IsRussian() ? "СПИН" : "SPIN";
        spinButtonText.text = $"{spinText} (${spinCost})";
    }

    public void Spin()
    {
        // A press during a spin is ignored silently. The error sound and message only come from
        // lacking money, and money exactly equal to the cost is enough.
        if (isSpinning || gameManager.money < spinCost) 
        {
            if (gameManager.money < spinCost) {
                AudioManager.instance.PlaySound(AudioManager.instance.errorSound);
                infoText.text = SettingsManager.IsRussian() ? "НЕТ ДЕНЕГ" : "NOT ENOUGH MONEY";
            }
            return;
        }

        gameManager.money -= spinCost;
        // Relief is granted when paying, before any result, and stress is floored at zero: stress
        // 10 minus 15 becomes 0.
        gameManager.stress -= stressRelief;
        if (gameManager.stress < 0) gameManager.stress = 0;

        StartCoroutine(SpinRoutine());
    }

    IEnumerator SpinRoutine()
    {
        isSpinning = true;
        spinButton.interactable = false;
        homeButton.interactable = false;
        infoText.text = SettingsManager.IsRussian() ? "КРУТИМ..." : "SPINNING...";

        // Results are fixed before the animation starts. The spinning frames only show random
        // symbols until each reel lands on its result.
        int[] finalResults = new int[3];
        for (int i = 0; i < slotsText.Length; i++)
        {
            finalResults[i] = Random.Range(0, symbols.Length);
        }

        float spinDuration = 2f;
        float elapsedTime = 0f;
        float nextTickTime = 0f; // Для эффекта щелканья

        bool[] isStopped = new bool[3]; // Чтобы понимать, какой барабан уже остановился

        while (elapsedTime < spinDuration)
        {
            for (int i = 0; i < slotsText.Length; i++)
            {
                // Reel i stops once elapsed time reaches (i + 1) * 0.6, so the reels stop left to
                // right at 0.6, 1.2 and 1.8. All three show their result before the 2-second loop
                // ends.
                if (elapsedTime < (i + 1) * 0.6f) // Барабаны крутятся
                {
                    slotsText[i].text = symbols[Random.Range(0, symbols.Length)];
                }
                else // Барабан остановился
                {
                    slotsText[i].text = symbols[finalResults[i]];
                    
                    // The flag makes the stop click play once per reel rather than on every later
                    // frame.
                    if (!isStopped[i]) // Как только остановился - звук остановки
                    {
                        isStopped[i] = true;
                        AudioManager.instance.PlaySound(AudioManager.instance.uiClick);
                    }
                }
            }

            if (elapsedTime >= nextTickTime) // Щелканье во время прокрутки
            {
                // Ticks repeat about every 0.1 of scaled time until the last reel stops, so the
                // gap from 1.8 to 2.0 is silent.
                if (!isStopped[0] || !isStopped[1] || !isStopped[2])
                {
                    AudioManager.instance.PlaySound(AudioManager.instance.spinTick);
                    nextTickTime = elapsedTime + 0.1f; // Интервал между щелчками очень короткий (0.1 сек)
                }
            }

            elapsedTime += Time.deltaTime * spinSpeedMultiplier;
            yield return null;
        }

        // The payout is applied before the buttons are enabled again, so the next spin sees the
        // updated money.
        CheckWin(finalResults);
        isSpinning = false;
        spinButton.interactable = true;
        homeButton.interactable = true;
    }

    void CheckWin(int[] results)
    {
        // Three of a kind pays ten times the cost and resets stress, e.g. cost 10 gives +100. Any
        // pair pays double, +20, a net gain of 10 after the spin's cost.
        if (results[0] == results[1] && results[1] == results[2])
        {
            int winAmount = spinCost * 10;
            gameManager.money += winAmount;
            gameManager.stress = 0;

            string jackpotText = SettingsManager.IsRussian() ? "ДЖЕКПОТ!" : "JACKPOT!";
            infoText.text = $"{jackpotText} +${winAmount}";

            gameManager.AddJackpotAddiction(); 
            AudioManager.instance.PlaySound(AudioManager.instance.jackpotSound); 
        }
        else if (results[0] == results[1] || results[1] == results[2] || results[0] == results[2])
        {
            int winAmount = spinCost * 2;
            gameManager.money += winAmount;

            string matchText = SettingsManager.IsRussian() ? "СОВПАДЕНИЕ!" : "MATCH!";
            infoText.text = $"{matchText} +${winAmount}";

            gameManager.AddMatchAddiction(); 
            AudioManager.instance.PlaySound(AudioManager.instance.winSound);
        }
        else
        {
            infoText.text = SettingsManager.IsRussian() ? "ПРОИГРЫШ..." : "YOU LOSE...";
            AudioManager.instance.PlaySound(AudioManager.instance.errorSound);
        }
    }
}
