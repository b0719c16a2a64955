using UnityEngine;

/// <summary>
/// Raises the chui chance of the generator while a run is going, from startEnemyChance up to
/// maxEnemyChance.
/// </summary>
public class DifficultyLevelsController : MonoBehaviour
{
    public GameController gameController;
    public BlocksGeneratorController blocksGenerator;
    public float startEnemyChance = 0.15f;
    public float maxEnemyChance = 0.4f;
    public float enemyChancePerSecond = 0.005f;

    public void OnGameStart()
    {
        blocksGenerator.currentBonusBlockAmountFactor = 1f;
        blocksGenerator.enemyChance = startEnemyChance;
    }

    void Update()
    {
        if (!gameController.IsGameStarted() || gameController.IsGameOver())
        {
            return;
        }

        float chance = blocksGenerator.enemyChance + enemyChancePerSecond * Time.deltaTime;
        blocksGenerator.enemyChance = Mathf.Min(chance, maxEnemyChance);
    }
}
