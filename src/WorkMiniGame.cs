using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorkMiniGame : MonoBehaviour
{
    public GameManager gameManager;
    
    // Как часто появляются задачи (меньше - сложнее)
    public float timeBetweenTasks = 1.5f; 
    // Сколько секунд задача висит, пока её не сбросят
    public float taskLifetime = 2f; 
    // Шанс фейковой задачи (от 0 до 1)
    public float fakeChance;
    // Сколько стресса получает игрок, если просрал задачу
    public float missedTaskStress = 5f;
    // Шанс появления сложной задачи из 5 кликов (0.2 = 20%)
    public float hardChance = 0.2f; 

    // Список всех кнопок, которые будут появляться поверх обоев
    public List<GameObject> taskButtons; 

    void Start()
    {
        StartCoroutine(SpawnTasksRoutine());
    }

    /// <summary>
    /// Spawns tasks for as long as this object lives, one attempt every timeBetweenTasks seconds.
    /// </summary>
    IEnumerator SpawnTasksRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeBetweenTasks);
            
            List<GameObject> freeButtons = new List<GameObject>();
            foreach (var btn in taskButtons)
            {
                // An inactive button counts as free. If every button is already showing, the
                // attempt is skipped until the next interval.
                if (!btn.activeSelf) freeButtons.Add(btn);
            }

            if (freeButtons.Count > 0)
            {
                int randomIndex = Random.Range(0, freeButtons.Count);
                GameObject chosenButton = freeButtons[randomIndex];
                WorkTask taskScript = chosenButton.GetComponent<WorkTask>();

                float rand = Random.value;
                TaskType typeToSpawn = TaskType.Normal;

                // One roll decides the type: below fakeChance Fake, then hardChance more Hard, otherwise Normal.
                if (rand < fakeChance) // ШАНС НА ФЕЙК: fakeChance
                {
                    typeToSpawn = TaskType.Fake;
                }
                else if (rand < fakeChance + hardChance) // ШАНС НА СЛОЖНЫЙ: hardChance
                {
                    typeToSpawn = TaskType.Hard;
                }
                // Иначе ОБЫЧНЫЙ: (выпадает в остальных случаях)

                float currentLifeTime = (typeToSpawn == TaskType.Hard) ? taskLifetime * 2f : taskLifetime;

                // The button is activated before SetupTask, because a coroutine cannot start on an
                // inactive GameObject.
                chosenButton.SetActive(true);
                taskScript.SetupTask(typeToSpawn, currentLifeTime, missedTaskStress);
            }
        }
    }
}
