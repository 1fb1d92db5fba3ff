/*
 * Sells four repeatable upgrades that change numbers in the game manager and the slot machine.
 * Each purchase raises that upgrade's own price by half and, through ProcessPurchase, inflates the
 * casino's spin cost and bet size by casinoInflation. The labels are rebuilt from the current
 * prices at start and after every purchase. When money is short, a buy call does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    public GameManager gameManager;
    
    [Header("Связь с казино (Инфляция)")]
    public SlotsManager slotsManager;
    public BettingManager bettingManager;
    public float casinoInflation = 1.5f; 

    [Header("Улучшение 1 (Доход за клик)")]
    public Text upg1Text;
    public int upg1Cost = 100;   
    public float upg1Boost = 10f; 

    [Header("Улучшение 2 (Пассив/Стажер)")]
    public Text upg2Text;
    public int upg2Cost = 300;   
    public float upg2Boost = 5f;  

    [Header("Улучшение 3 (Турбо-Слоты)")]
    public Text upg3Text;
    public int upg3Cost = 500;   
    public float upg3Boost = 0.5f;

    [Header("Улучшение 4 (Антистресс таблетки)")]
    public Text upg4Text;
    public int upg4Cost = 1500;  
    public float upg4Boost = 1f;   

    void Start() 
    { 
        UpdateUI(); 
    }

    // === ПОКУПКИ ===
    public void BuyUpgrade1()
    {
        // Money is a float compared with the integer cost, so having exactly the cost is enough.
        if (gameManager.money >= upg1Cost)
        {
            gameManager.money -= upg1Cost;
            gameManager.moneyPerClick += upg1Boost; 
            // The price grows by 1.5 and is rounded: 100, 150, 225, then 338.
            upg1Cost = Mathf.RoundToInt(upg1Cost * 1.5f); 
            ProcessPurchase();
        }
    }

    public void BuyUpgrade2()
    {
        if (gameManager.money >= upg2Cost)
        {
            gameManager.money -= upg2Cost;
            // Cuts rent by 5 per second: from the default 3 rent becomes -2, which the game
            // manager's Update then adds as income.
            gameManager.rentPerSecond -= upg2Boost; 
            upg2Cost = Mathf.RoundToInt(upg2Cost * 1.5f);
            ProcessPurchase();
        }
    }

    public void BuyUpgrade3()
    {
        if (gameManager.money >= upg3Cost)
        {
            gameManager.money -= upg3Cost;
            // The slot spin speed multiplier grows additively, by 0.5 per purchase.
            slotsManager.spinSpeedMultiplier += upg3Boost;
            upg3Cost = Mathf.RoundToInt(upg3Cost * 1.5f);
            ProcessPurchase();
        }
    }

    public void BuyUpgrade4()
    {
        if (gameManager.money >= upg4Cost)
        {
            gameManager.money -= upg4Cost;
            // Adds one point per second to the stress relief that GameManager.Update subtracts.
            gameManager.stressReliefPerSecond += upg4Boost; 
            upg4Cost = Mathf.RoundToInt(upg4Cost * 1.5f);
            ProcessPurchase();
        }
    }

    // === ЦЕПОЧКА ПОСЛЕ ПОКУПКИ ===
    private void ProcessPurchase()
    {
        AudioManager.instance.PlaySound(AudioManager.instance.buySound); 
        UpdateUI(); 
        // An upgrade of any kind inflates both casino prices: at 1.5 a bet of 50 becomes 75 and
        // then 112, since Mathf.RoundToInt rounds halves to even.
        IncreaseCasinoPrices(); 
    }

    private void IncreaseCasinoPrices()
    {
        slotsManager.spinCost = Mathf.RoundToInt(slotsManager.spinCost * casinoInflation);
        bettingManager.betAmount = Mathf.RoundToInt(bettingManager.betAmount * casinoInflation);
        
        // Both managers must refresh their labels because they still show the prices from before
        // this change.
        slotsManager.UpdatePriceUI();
        bettingManager.UpdatePriceUI(); 
    }

    private void UpdateUI()
    {
        // Text is built in the language current at call time, and a language change alone does not
        // rebuild it.
        string expHeader = SettingsManager.IsRussian() ? "ОПЫТ" : "EXPERIENCE";
        string expIncome = SettingsManager.IsRussian() ? "+Доход за клик" : "+Income per click";
        upg1Text.text = $"{expHeader} (${upg1Cost})\n {expIncome}";

        string intHeader = SettingsManager.IsRussian() ? "СТАЖЕР" : "INTERN";
        string intIncome = SettingsManager.IsRussian() ? "+Пассивный доход" : "+Passive income";
        upg2Text.text = $"{intHeader} (${upg2Cost})\n {intIncome}";

        string turboHeader = SettingsManager.IsRussian() ? "ТУРБО СПИН" : "TURBO SPINS";
        string turboSpeed = SettingsManager.IsRussian() ? "+Скорость спинов" : "+Faster spins";
        upg3Text.text = $"{turboHeader} (${upg3Cost})\n {turboSpeed}";

        string antiHeader = SettingsManager.IsRussian() ? "АНТИСТРЕСС" : "ANTI-STRESS";
        string antiLoss = SettingsManager.IsRussian() ? "-Стресс в секунду" : "-Stress per second";
        upg4Text.text = $"{antiHeader} (${upg4Cost})\n {antiLoss}";
    }
}
