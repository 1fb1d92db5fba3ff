/*
 * Runs a timed stake mini-game: a press takes the bet from the shared money and starts a coroutine
 * that moves the stake's value up or down every half second, while the same button then cashes
 * out. A trade ends by manual cash-out, by running out of time, or by liquidation when the value
 * reaches zero; only a cash-out pays money back. Each tick adds stress to the game manager, and
 * the home button stays locked until the trade ends. The shop can raise the bet size, after which
 * it calls UpdatePriceUI to refresh the label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BettingManager : MonoBehaviour
{
    public GameManager gameManager;
    
    [Header("UI Элементы")]
    public Text balanceText; 
    public Text chartText;   
    public Button betButton; 
    public Button homeButton; 
    public Text betButtonText; 

    [Header("Настройки")]
    public int betAmount = 50;      
    public float tradeDuration = 5f; 
    public float stressPerTick = 1f; 

    private bool isTrading = false;  
    private int currentTradeValue;   

    void Start()
    {
        UpdatePriceUI();
    }

    public void UpdatePriceUI()
    {
        // While a trade runs the button shows the cash-out label, so the bet label is written only
        // when idle.
        if (!isTrading)
        {
            string betStr = SettingsManager.IsRussian() ? "СТАВКА" : "BET";
            betButtonText.text = $"{betStr} (${betAmount})"; 
        }
    }

    /// <summary>
    /// One button serves both actions, and the isTrading flag picks which one runs.
    /// </summary>
    public void OnBetButtonPressed()
    {
        if (!isTrading)
        {
            PlaceBet(); 
        }
        else
        {
            CashOut();  
        }
    }

    private void PlaceBet()
    {
        // On a shortfall nothing is deducted and no trade starts; the balance text shows the error
        // instead.
        if (gameManager.money < betAmount)
        {
            balanceText.text = "НЕТ ДЕНЕГ!"; 
            AudioManager.instance.PlaySound(AudioManager.instance.errorSound);
            return;
        }

        gameManager.money -= betAmount;
        currentTradeValue = betAmount; 
        
        // A cashed-out trade's routine may still be waiting; it must not run on into this one.
        StopAllCoroutines();
        StartCoroutine(TradingRoutine());
    }

    private IEnumerator TradingRoutine()
    {
        isTrading = true;
        homeButton.interactable = false;
        
        string cashOutStr = SettingsManager.IsRussian() ? "ВЫВЕСТИ" : "CASH OUT";
        betButtonText.text = $"<color=green>{cashOutStr}</color>";

        float elapsedTime = 0f;
        string chartLine = "";

        // The bounds scale with the bet: with the default 50 they are -15 and 25, and because the
        // integer Random.Range excludes its upper bound, each tick moves the value by -15 to 24.
        int fluctuationMin = Mathf.RoundToInt(betAmount * -0.3f);
        int fluctuationMax = Mathf.RoundToInt(betAmount * 0.5f); 

        // The loop also ends when a cash-out clears isTrading while the routine is waiting between
        // ticks.
        while (elapsedTime < tradeDuration && isTrading)
        {
            // With the default 5 second duration the loop runs 10 ticks, at elapsed times 0
            // through 4.5.
            float tickTime = 0.5f;
            int changeAmount = Random.Range(fluctuationMin, fluctuationMax);
            currentTradeValue += changeAmount; 

            // A zero or negative value ends the trade with nothing paid back, because the stake
            // was already taken when the bet was placed.
            if (currentTradeValue <= 0)
            {
                currentTradeValue = 0;
                LiquidateTrade();
                yield break; 
            }

            balanceText.text = "$" + currentTradeValue.ToString();

            // A change of exactly zero is shown as a drop.
            if (changeAmount > 0)
            {
                balanceText.color = Color.green;
                chartLine += "↗";
                AudioManager.instance.PlaySound(AudioManager.instance.chartTickUp);
            }
            else
            {
                balanceText.color = Color.red;
                chartLine += "↘";
                AudioManager.instance.PlaySound(AudioManager.instance.chartTickDown);
            }

            // Keeps only the last eight arrows by dropping the oldest one.
            if (chartLine.Length > 8) chartLine = chartLine.Substring(1);
            chartText.text = chartLine;

            gameManager.stress += stressPerTick;

            yield return new WaitForSeconds(tickTime);
            elapsedTime += tickTime;
        }

        // Only a trade that ran out of time is paid here; a manual cash-out has already paid and
        // cleared the flag.
        if (isTrading) CashOut();
    }

    private void CashOut()
    {
        isTrading = false;
        // The stake was deducted at placement, so paying back the current value gives the net gain
        // or loss.
        gameManager.money += currentTradeValue;
        
        balanceText.color = Color.white;
        chartText.text = SettingsManager.IsRussian() ? "СДЕЛКА ЗАКРЫТА" : "TRADE CLOSED";

        string payoutStr = SettingsManager.IsRussian() ? "ВЫПЛАТА:" : "PAYOUT:";
        balanceText.text = $"{payoutStr} ${currentTradeValue}";
        
        AudioManager.instance.PlaySound(AudioManager.instance.winSound);
        ResetUI();
    }

    private void LiquidateTrade()
    {
        isTrading = false;
        balanceText.color = Color.red;
        chartText.text = SettingsManager.IsRussian() ? "ЛИКВИДАЦИЯ!" : "LIQUIDATED!";
        balanceText.text = "-$0-";
        
        AudioManager.instance.PlaySound(AudioManager.instance.errorSound);
        ResetUI();
    }

    private void ResetUI()
    {
        homeButton.interactable = true;
        UpdatePriceUI(); // Возвращаем кнопку в режим "Поставить"
    }
}
