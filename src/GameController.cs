/*
 * Runs the match: spawns enemy waves on a timer while fewer than maxEnemiesAtOnce are alive, keeps
 * the score, and toggles pause and game over through Time.timeScale and the HUD. Enemies report
 * back with EnemyDied and AddScore through SendMessage, which keeps enemyNumber in step with the
 * enemies still counted. The game starts paused because Start ends by calling PauseGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = System.Random;

public class GameController : MonoBehaviour
{
    public int maxEnemiesAtOnce = 10;
    public float timeBetweenWaves;

    //Define enemy waves
    List<Vector3[]> waveSpawns;
    List<float[]> waveTimers;
    List<Vector2[]> waveDirections;
    
    float globalTimer;
    int score;
    int enemyNumber;
    public float timeSinceLastWave;

    public bool gamePaused;
    public bool gameOver;

    public List<GameObject> enemies;
    public HudController hud;
    // Start is called before the first frame update
    void Start()
    {
        // The three wave lists are parallel: index n in each describes wave n, giving each enemy's
        // spawn point, the delay passed to SpawnBehaviour and its direction. Shorter timer or
        // direction arrays reuse their last entry for the remaining enemies.
        waveSpawns = new List<Vector3[]>(new []
        {
            new[]
            {
                new Vector3(13, 2, 0),
                new Vector3(11, 0, 0),
                new Vector3(12, -2, 0),
            },
            new[]
            {
                new Vector3(11, 4, 0),
                new Vector3(12, 2, 0),
                new Vector3(13, 0, 0),
                new Vector3(14, -2, 0),
                new Vector3(15, -4, 0),
            },
            new[]
            {
                new Vector3(11, -2, 0),
                new Vector3(12, 4, 0),
                new Vector3(10, 6, 0),
                new Vector3(8, 6, 0),
            },
            new[]
            {
                new Vector3(12, -2, 0),
                new Vector3(13, -4, 0),
                new Vector3(11, 2, 0),
                new Vector3(14, 4, 0),
            },
            new[]
            {
                new Vector3(11, -3, 0),
                new Vector3(12.5f, 0, 0),
                new Vector3(14, 3, 0),
            }
        });

        waveTimers = new List<float[]>(new[]
        {
            new[]
            {
                1.5f
            },
            new[]
            {
                2.8f
            },
            new[]
            {
                1.5f
            },
            new[]
            {
                2.0f
            },
            new[]
            {
                2.3f
            }
        });

        waveDirections = new List<Vector2[]>(new[]
        {
            new[]
            {
                new Vector2(-1, 0)
            },
            new[]
            {
                new Vector2(-1, 0)
            },
            new[]
            {
                new Vector2(-1, 0),
                new Vector2(-1, 0),
                new Vector2(-1, -1),
                new Vector2(-1, -1),
            },
            new[]
            {
                new Vector2(-1, 0),
            },
            new[]
            {
                new Vector2(-1, 0),
            }
        });
        
        PauseGame();
    }

    // Update is called once per frame
    void Update()
    {
        globalTimer += Time.deltaTime;
        // Time.deltaTime is zero while timeScale is 0, so neither timer advances and no waves
        // spawn during a pause.
        timeSinceLastWave += Time.deltaTime;

        // The cap is checked once per wave, not per enemy, so 9 live enemies plus a 5-enemy wave
        // gives 14.
        if (timeSinceLastWave >= timeBetweenWaves && enemyNumber < maxEnemiesAtOnce)
        {
            timeSinceLastWave = 0;
            SpawnWave();
        }

        if (Input.GetButtonDown("Cancel"))
        {
            PauseGame();
        }
    }

    public void RestartGame()
    {
        // Reloading the active scene rebuilds its objects, which resets score, timers and enemies.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    

    public void PauseGame()
    {
        // Once gameOver is set, both pausing and unpausing are ignored.
        if (!gameOver)
        {
            if (gamePaused)
            {
                Time.timeScale = 1;
                hud.HidePauseMenu();
                gamePaused = false;
            }
            else
            {
                Time.timeScale = 0;
                hud.ShowPauseMenu();
                gamePaused = true;
            }
        }
    }

    public void AddScore(int add)
    {
        score += add;
        Debug.Log("Score is " + score);
        // The HUD reads the new score back through GetScore.
        hud.SendMessage("UpdateScore");
    }

    public int GetScore()
    {
        return score;
    }

    private void SpawnWave()
    {
        // Waves are chosen uniformly at random, so the same wave can repeat.
        var index = UnityEngine.Random.Range(0, waveSpawns.Count);
        for (int i = 0; i < waveSpawns[index].Length; i++)
        {
            var position = waveSpawns[index][i];

            float timer;
            if (waveTimers[index].Length > i)
            {
                timer = waveTimers[index][i];
            }
            else
            {
                // For example, wave 1 has five spawns but one timer, so all five enemies get 2.8
                // seconds.
                timer = waveTimers[index][waveTimers[index].Length - 1];
            }
                
            Vector2 direction;
            if (waveDirections[index].Length > i)
            {
                direction = waveDirections[index][i];
            }
            else
            {
                direction = waveDirections[index][waveDirections[index].Length - 1];
            }
            
            this.SpawnEnemy(position, timer, direction);
        }
    }
    

    private void SpawnEnemy(Vector3 spawnLocation, float seconds, Vector2 direction, int  index = 0)
    {
        enemyNumber++;
        // index selects the enemy prefab; SpawnWave always uses the default, 0.
        Instantiate(enemies[index], spawnLocation, Quaternion.identity).GetComponent<EnemyController>().SpawnBehaviour(seconds, direction);
    }

    public void EnemyDied()
    {
        enemyNumber -= 1;
    }

    public void GameOver()
    {
        // PauseGame must come before gameOver is set, since it does nothing afterwards.
        this.PauseGame();
        gameOver = true;
        hud.GameOver();
    }
}
