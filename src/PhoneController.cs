/*
 * Moves the phone between a table pose and a face pose by easing toward whichever one is active. A
 * left click that hits the phone's own collider raises it, and a right click lowers it. A low-pass
 * filter's cutoff eases between 1500 and 22000 Hz from the same state, so sound stays muffled
 * while the phone is down. Movement, input and the filter all stop while the game manager reports
 * pause or game over.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PhoneController : MonoBehaviour
{
    [Header("Точки перемещения")]
    public Transform tablePos; 
    public Transform facePos;  

    [Header("Настройки")]
    public float moveSpeed = 10f; 
    
    [Header("Звук (Фильтр)")]
    public AudioLowPassFilter audioFilter; 
    private float currentCutoff = 1500f; 

    private bool isPhoneUp = false;

    void Update()
    {
        // If no GameManager is found, the phone keeps working without the pause check.
        GameManager gm = FindObjectOfType<GameManager>();
        if (gm != null)
        {
            if (gm.isPaused || gm.isGameOver)
            {
                return;
            }
        }
        Transform targetPos = isPhoneUp ? facePos : tablePos;
        // Lerp with a per-frame fraction eases toward the target: at speed 10 and 60 frames per
        // second, each frame covers about a sixth of the remaining gap.
        transform.position = Vector3.Lerp(transform.position, targetPos.position, Time.deltaTime * moveSpeed);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetPos.rotation, Time.deltaTime * moveSpeed);

        // ЛЕВЫЙ КЛИК: Подносим к лицу
        if (Mouse.current != null && Mouse.current.leftButton.wasPressedThisFrame && !isPhoneUp)
        {
            Ray ray = Camera.main.ScreenPointToRay(Mouse.current.position.ReadValue());
            RaycastHit hit;
            // The raycast needs a collider on this object, and a hit on anything in front of it
            // leaves the phone down.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject == gameObject) isPhoneUp = true;
            }
        }

        // ПРАВЫЙ КЛИК: Опускаем обратно (в любое время)
        if (Mouse.current != null && Mouse.current.rightButton.wasPressedThisFrame && isPhoneUp)
        {
             isPhoneUp = false; 
        }

        // --- ЭФФЕКТ ЗВУКА ---
        if (audioFilter != null)
        {
            // Если телефон НЕ у лица, вырезаем высокие частоты (звук как под водой)
            float targetCutoff = isPhoneUp ? 22000f : 1500f;
            // currentCutoff starts at the muffled value, which matches the phone starting on the
            // table.
            currentCutoff = Mathf.Lerp(currentCutoff, targetCutoff, Time.deltaTime * 10f);
            audioFilter.cutoffFrequency = currentCutoff;
        }
    }
}
