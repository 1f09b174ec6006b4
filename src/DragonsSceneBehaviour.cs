using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Manager of a dragon scene: its dragons, the slow motion of their attacks and deaths, and the result once all are dead.
public class DragonsSceneBehaviour : MonoBehaviour
{
    public DragonsControlScript controlScript;
    public GameObject LevelWinFailPrefab;
    public float slowMotionScale = 0.3f;

    private List<DragonController> dragons = new List<DragonController>();
    private int deadDragons;

    public void RegisterDragon(DragonController dragon)
    {
        dragons.Add(dragon);
    }

    // After delay seconds the game runs slowed for duration seconds of game time; a new call replaces the last.
    public void StartSlowMotion(float delay, float duration)
    {
        StopAllCoroutines();
        StartCoroutine(SlowMotion(delay, duration));
    }

    IEnumerator SlowMotion(float delay, float duration)
    {
        yield return new WaitForSeconds(delay);
        Time.timeScale = slowMotionScale;
        yield return new WaitForSeconds(duration);
        Time.timeScale = 1;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void AirAttackEnded()
    {
        Constants.FlyingDragonAttackStart = false;
    }

    // The last dragon down wins the level, unless the player was already killed.
    public void OnDragonDeath()
    {
        deadDragons++;
        Methods.playSound(Constants.getAudioFromContainer("DragonScream"));
        StartSlowMotion(0, 1);
        if (deadDragons == dragons.Count && !Constants.isGameOver)
        {
            controlScript.isZoomed = false;
            LevelWinFailPrefab.SetActive(true);
        }
    }

    public void AlertAll(DragonController source)
    {
        foreach (DragonController dragon in dragons)
        {
            if (dragon != source)
            {
                dragon.AlertDragon(source);
            }
        }
    }
}
