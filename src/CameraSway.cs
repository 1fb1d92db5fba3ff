using UnityEngine;
using UnityEngine.InputSystem; // Новая система ввода для мыши

public class CameraSway : MonoBehaviour
{
    public GameManager gameManager;
    
    [Header("Настройки покачивания")]
    public float swayAmount = 3f;     
    public float smoothSpeed = 5f;    
    
    [Header("Тряска от стресса")]
    public float shakeIntensity = 0.05f; // Сила тряски

    private Quaternion startRotation;
    private Vector3 startPosition; // Запоминаем изначальную позицию камеры

    /// <summary>
    /// Sway and shake are offsets from these captured values, so any other runtime move of the
    /// camera is overwritten every frame.
    /// </summary>
    void Start()
    {
        startRotation = transform.rotation;
        startPosition = transform.position; // Сохраняем золотое положение
    }

    void Update()
    {
        // 1. Математика покачивания головой
        if (Mouse.current == null) return;

        Vector2 mousePos = Mouse.current.position.ReadValue();
        // Normalised to 0..1, so the screen centre gives no sway. With swayAmount 3 the screen
        // edges tilt by ±1.5 degrees.
        float mouseX = mousePos.x / Screen.width;
        float mouseY = mousePos.y / Screen.height;
        
        float rotateX = (mouseX - 0.5f) * swayAmount;
        float rotateY = (mouseY - 0.5f) * swayAmount;

        Quaternion targetRotation = startRotation * Quaternion.Euler(-rotateY, rotateX, 0);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * smoothSpeed);

        // 2. Жесткая тряска камеры (Глитчи в реальности)
        if (gameManager != null && gameManager.stress > 50f && !gameManager.isGameOver) 
        {
            // Scales from 0 at stress 50 to 1 at stress 100. For example, stress 75 gives 0.5, so
            // the offset is at most 0.025 units with the default intensity.
            float shakePower = (gameManager.stress - 50f) / 50f;
            float shakeX = Random.Range(-1f, 1f) * shakeIntensity * shakePower;
            float shakeY = Random.Range(-1f, 1f) * shakeIntensity * shakePower;
            
            // Применяем тряску к позиции, только если игра идет
            transform.position = startPosition + new Vector3(shakeX, shakeY, 0);
        }
        else
        {
            // Важнейшая строчка: возвращаем камеру на место, когда стресс спал
            transform.position = startPosition;
        }
    }
}
