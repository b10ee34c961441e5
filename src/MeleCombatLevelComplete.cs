/*
 * Counts enemy deaths reported by GangsterAiWithGun and completes the level once the count reaches
 * totalEnemy.
 */
using UnityEngine;

public class MeleCombatLevelComplete : MonoBehaviour
{

    public int totalEnemy;

    public int enemyDeadCount;
    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void checkEnemyDead()
    {
        enemyDeadCount++;

        // Sets the outcome flags before calling GameComplete; with totalEnemy 3, the third death
        // completes the level.
        if(totalEnemy <= enemyDeadCount)
        {
            GameManager.instance.is_gameComplete = true;
            GameManager.instance.is_gameFail = false;
            GameManager.instance.is_timeUp = false;

            GameManager.instance.GameComplete();
        }
    }
}
