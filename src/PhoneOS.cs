/*
 * Switches between the phone's screens: each open method first hides all four screens and then
 * shows one, so exactly one is visible after any call.
 */
using UnityEngine;

public class PhoneOS : MonoBehaviour
{
    [Header("Экраны телефона")]
    public GameObject homeScreen;
    public GameObject slotsApp;
    public GameObject bettingApp;
    public GameObject shopApp; // Магазин

    void Start()
    {
        // Когда телефон включается, просто показываем рабочий стол
        GoToHome();
    }

    public void OpenSlots()
    {
        HideAll();
        slotsApp.SetActive(true);
    }

    public void OpenBetting()
    {
        HideAll();
        bettingApp.SetActive(true);
    }

    public void OpenShop()
    {
        HideAll();
        shopApp.SetActive(true);
    }

    public void GoToHome()
    {
        HideAll();
        homeScreen.SetActive(true);
    }

    /// <summary>
    /// All four references must be assigned, because every open path calls this first.
    /// </summary>
    private void HideAll()
    {
        homeScreen.SetActive(false);
        slotsApp.SetActive(false);
        bettingApp.SetActive(false);
        shopApp.SetActive(false);
    }
}
