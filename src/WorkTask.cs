/*
 * Drives one pop-up work task button. SetupTask sets its type, sprite and required clicks and
 * starts a lifetime timer. OnTaskClicked counts presses and applies the reward or penalty, and the
 * task hides itself either way. Normal calls GameManager.WorkAction, Fake adds 20 stress, and Hard
 * needs five clicks for five times moneyPerClick plus twice stressPerClick. If the timer expires
 * first, stress rises unless the task was Fake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public enum TaskType { Normal, Fake, Hard }

public class WorkTask : MonoBehaviour
{
    public GameManager gameManager;
    
    [Header("Картинки (Спрайты)")]
    public Sprite normalSprite;
    public Sprite fakeSprite;
    public Sprite hardSprite; 
    
    [Header("Текст-счетчик")]
    public Text counterText; // Поставь сюда текст > Text, который будет на кнопке

    private Image buttonImage;
    private TaskType currentType;
    private int clicksLeft; 
    private float penaltyStress; 

    public void SetupTask(TaskType type, float lifeTime, float missedStressAmount)
    {
        // The Image is fetched on the first setup and reused after that.
        if (buttonImage == null) buttonImage = GetComponent<Image>();

        currentType = type;
        penaltyStress = missedStressAmount;

        if (type == TaskType.Normal)
        {
            buttonImage.sprite = normalSprite;
            buttonImage.color = Color.white;
            counterText.gameObject.SetActive(false); 
            clicksLeft = 1;
        }
        else if (type == TaskType.Fake)
        {
            buttonImage.sprite = fakeSprite;
            counterText.gameObject.SetActive(false); 
            clicksLeft = 1;
        }
        else if (type == TaskType.Hard)
        {
            buttonImage.sprite = hardSprite; 
            clicksLeft = 5; 
            counterText.gameObject.SetActive(true);
            counterText.text = clicksLeft.ToString();
        }

        // Cancels any earlier lifetime timer, so a reused button is judged only by its newest
        // task.
        StopAllCoroutines();
        StartCoroutine(LifetimeRoutine(lifeTime));
    }

    public void OnTaskClicked()
    {
        // A finished task ignores clicks until it hides.
        if (clicksLeft <= 0) return;
        clicksLeft--; 
        AudioManager.instance.PlaySound(AudioManager.instance.workTaskClick);

        // Briefly shrinks the button to 0.9 scale, and ResetScale restores it 0.1 s later.
        transform.localScale = Vector3.one * 0.9f;
        Invoke("ResetScale", 0.1f);

        // An unfinished Hard task only updates its counter, e.g. five clicks needed shows 3 after
        // two presses.
        if (clicksLeft > 0 && currentType == TaskType.Hard)
        {
            counterText.text = clicksLeft.ToString();
            return; 
        }

        if (currentType == TaskType.Normal)
        {
            gameManager.WorkAction();
        }
        else if (currentType == TaskType.Fake)
        {
            gameManager.stress += 20f; 
            AudioManager.instance.PlaySound(AudioManager.instance.errorSound);
        }
        else if (currentType == TaskType.Hard)
        {
            gameManager.money += gameManager.moneyPerClick * 5f; 
            gameManager.stress += gameManager.stressPerClick * 2f; 
            AudioManager.instance.PlaySound(AudioManager.instance.winSound);
        }

        // Stopping the timer keeps a completed task from also taking the missed-task penalty.
        // Hiding at 0.12 s lets the press effect finish at 0.1 s first.
        StopAllCoroutines(); 
        Invoke("HideTask", 0.12f);
    }

    IEnumerator LifetimeRoutine(float time)
    {
        yield return new WaitForSeconds(time);
        
        // Letting a Fake task expire costs nothing, since avoiding it is the correct choice.
        if (currentType != TaskType.Fake) 
        {
            gameManager.stress += penaltyStress;
        }
        
        HideTask(); 
    }

    void ResetScale()
    {
        transform.localScale = Vector3.one;
    }

    void HideTask()
    {
        gameObject.SetActive(false);
    }
}
