/*
 * Tracks a level's outcome. One physics step after start, it finds the player tank and every
 * EnemyTank and SAM, subscribes to their HealthController death events, and shows 0 eliminated on
 * the HUD. Each enemy death lowers enemyCount, refreshes the HUD bar, logs analytics and completes
 * the level at zero. The player's death logs a failure and then calls the HUD's gameOver, or hands
 * the result to the battle controller when isBallte is set.
 */
using System.Collections;
using UnityEngine;

public class Tank3DLevelController : MonoBehaviour
{
    [SerializeField] private HudScript hudscript;
    private int enemyCount;
    int totalEnemies;

    public int TotalEnemies
    {
        get { return totalEnemies; }
    }

    /*
     * Gets player and enemies and adds event handlers for when they die
     * @return result returns nothing
     */
    public bool isBallte;
    private HealthController playerHealthController;

    IEnumerator Start()
    {
        // Deferring the searches until after the first fixed update lets objects set up in other
        // Start calls be found.
        yield return new WaitForFixedUpdate();
        // Needs a PlayerTank-tagged object with a HealthController; without one this coroutine
        // throws here and no enemy gets hooked.
        playerHealthController = GameObject.FindGameObjectWithTag("PlayerTank").GetComponent<HealthController>();
        playerHealthController.onDeath += PlayerDied;

        var enemies = GameObject.FindGameObjectsWithTag("EnemyTank");
        var sams = GameObject.FindGameObjectsWithTag("SAM");
        totalEnemies = enemyCount = enemies.Length + sams.Length;
        if (totalEnemies == 0)
        {
            // With no tagged enemies the count falls back to 3 and the tutorial's three tanks are
            // hooked; with no tutorial object the array stays empty, so nothing lowers the count.
            totalEnemies = enemyCount = 3;
            if (enemies == null || enemies.Length == 0)
            {
                Tank3DGamePlayTutorial gameplayTutorial = FindObjectOfType<Tank3DGamePlayTutorial>();
                if (gameplayTutorial != null)
                {
                    enemies = new GameObject[3];
                    enemies.SetValue(gameplayTutorial.Tank1.gameObject, 0);
                    enemies.SetValue(gameplayTutorial.Tank2.gameObject, 1);
                    enemies.SetValue(gameplayTutorial.Tank3.gameObject, 2);
                }
            }
        }

        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].GetComponent<HealthController>().onDeath += EnemyDied;
        }

        for (int i = 0; i < sams.Length; i++)
        {
            // SAMs without a HealthController are skipped here but were still counted in
            // totalEnemies.
            if(sams[i].GetComponent<HealthController>() != null)
                sams[i].GetComponent<HealthController>().onDeath += EnemyDied;
        }
        hudscript.UpdateEnemyCountAndBar(totalEnemies - enemyCount ,totalEnemies);
    }

    public int EnemiesEliminated
    {
        get { return totalEnemies - enemyCount; }
    }

    public int EnemiesCount
    {
        get { return totalEnemies; }
    }

    public int RemainingEnemies()
    {
        return EnemiesCount - EnemiesEliminated;
    }


    /*
     * Updates player health
     * Unity method which checks everyframe
     * @return result returns nothing
     */
    void Update()
    {
        if (playerHealthController != null)
        {

            hudscript.updateHealthBar(playerHealthController.health / playerHealthController.TotalHealth);
        }
    }

    /*
     * What happens when player dies
     * @return result returns nothing
     */
    void PlayerDied()
    {
        GAManager.LogDesignEvent("Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack().ToString() + ":Fail");
        if (isBallte)
        {
            FindObjectOfType<UTB_BattleBaseController>().AnalyseBattleResult();
        }
        else
        {
            hudscript.gameOver();
        }
    }

    /*
    * What happens when enemy dies
    * @return result returns nothing
    */
    void EnemyDied()
    {
        enemyCount--;
        hudscript.UpdateEnemyCountAndBar((totalEnemies - enemyCount), totalEnemies);
        // The test is <= 0, so any further death after the count reaches zero calls lvlComplete
        // again.
        if (enemyCount <= 0)
        {
            GAManager.LogDesignEvent("Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack().ToString() + ":Success");
            hudscript.lvlComplete();
        }
        // Logged on every death, after any success event; for example, with 3 enemies the second
        // death logs TankDestroyed2.
        GAManager.LogDesignEvent("Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack().ToString() + ":TankDestroyed" + (totalEnemies - enemyCount));
    }
}
