/*
 * Turns keyboard or controller input into PlayerFlyer actions on each unpaused frame. The fire
 * buttons shoot with separate cooldowns, and the axes set the direction input, which is blocked
 * near the screen edges.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float fireDelay = 0.5f;
    public float rocketDelay = 2f;
    protected float timer;
    protected float rocketTimer;
    public PlayerFlyer player;
    public GameController gameController;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameController.gamePaused)
        {
            // The timers run only while unpaused, so a held button fires once per delay, e.g.
            // every 0.5 seconds for weapon 0.
            timer += Time.deltaTime;
            rocketTimer += Time.deltaTime;
            if (Input.GetButton("Fire1") && timer >= fireDelay)
            {
                timer = 0;
                player.Shoot(0, 0);
            }
            if (Input.GetButton("Fire2") && rocketTimer >= rocketDelay)
            {
                rocketTimer = 0;
                // Weapon 1 uses the second ammo slot, the one the HUD shows as rockets.
                player.Shoot(1, 0);
            }

            //Update directional things
            var dirInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            
            // Input toward an edge is dropped within 5 percent of it. The ship then slows with
            // Flyer's deceleration rather than stopping at once.
            if (Camera.main.WorldToViewportPoint(this.player.transform.position).x > 0.95 && dirInput.x > 0)
            {
                dirInput.x = 0;
            }
            if (Camera.main.WorldToViewportPoint(this.player.transform.position).x < 0.05 && dirInput.x < 0)
            {
                dirInput.x = 0;
            }
            if (Camera.main.WorldToViewportPoint(this.player.transform.position).y > 0.95 && dirInput.y > 0)
            {
                dirInput.y = 0;
            }
            if (Camera.main.WorldToViewportPoint(this.player.transform.position).y < 0.05 && dirInput.y < 0)
            {
                dirInput.y = 0;
            }
            
            player.SetDirectionInput(dirInput);
        }
    }
}
