using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public float fireDelay = 1f;
    protected float timer;
    protected float spawnTimer;
    protected Vector2 spawnDirection;
    public EnemyFlyer flyer;

    // Update is called once per frame
    void Update()
    {
        if (spawnTimer > 0)
        {
            //Fly the entry of the wave
            spawnTimer -= Time.deltaTime;
            flyer.SetDirectionInput(spawnDirection);
        }
        else
        {
            //Level out, fly on and fire
            flyer.SetDirectionInput(new Vector2(spawnDirection.x, 0));
            timer += Time.deltaTime;
            if (timer >= fireDelay && flyer.HasAmmo(0))
            {
                timer = 0;
                flyer.Shoot(0);
            }
        }
    }

    /// <summary>
    /// Flies the specified direction for the specified seconds when the enemy spawns.
    /// </summary>
    /// <param name="seconds"></param>
    /// <param name="direction"></param>
    public void SpawnBehaviour(float seconds, Vector2 direction)
    {
        spawnTimer = seconds;
        spawnDirection = direction;
    }
}
