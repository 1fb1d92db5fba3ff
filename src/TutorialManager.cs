/*
 * Switches a tutorial between panels so that only one is visible at a time. Each Open method first
 * calls HideAll, which hides all seven description panels and both final choice panels, then shows
 * its own panel.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [Header("Описания")]
    public GameObject desc0; // Меню (Скрыть/Пуск)
    public GameObject desc1; // Даунтаймы
    public GameObject desc2; // Бар (Игровая зона)
    public GameObject desc3; // Смерть от голода
    public GameObject desc4; // Работа, Слоты
    public GameObject desc5; // Смерть от стресса
    public GameObject desc6; // Казино
    
    public GameObject finalSelectSKIP; // Выбор способа пропуска
    public GameObject finalSelectTUTORIAL; // Финальный выбор

    /// <summary>
    /// Calling one of these while its panel is already showing simply hides it and shows it again.
    /// </summary>
    public void OpenDesc0() { HideAll(); desc0.SetActive(true); }
    public void OpenDesc1() { HideAll(); desc1.SetActive(true); }
    public void OpenDesc2() { HideAll(); desc2.SetActive(true); }
    public void OpenDesc3() { HideAll(); desc3.SetActive(true); }
    public void OpenDesc4() { HideAll(); desc4.SetActive(true); }
    public void OpenDesc5() { HideAll(); desc5.SetActive(true); }
    public void OpenDesc6() { HideAll(); desc6.SetActive(true); }

    // Вызывать этот метод по нажатию на кнопку "Пропустить"
    public void OpenFinalSelectSKIP() { HideAll(); finalSelectSKIP.SetActive(true); }
    public void OpenFinalSelectTUTORIAL() { HideAll(); finalSelectTUTORIAL.SetActive(true); }

    /// <summary>
    /// Every Open method relies on this list covering all nine panels. A new panel left out of it
    /// would stay visible alongside the next one opened.
    /// </summary>
    private void HideAll()
    {
        desc0.SetActive(false);
        desc1.SetActive(false);
        desc2.SetActive(false);
        desc3.SetActive(false);
        desc4.SetActive(false);
        desc5.SetActive(false);
        desc6.SetActive(false);
        finalSelectTUTORIAL.SetActive(false);
        finalSelectSKIP.SetActive(false);
    }
}
