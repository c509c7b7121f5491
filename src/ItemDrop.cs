/*
 * Pickup dropped by a dead enemy. Its dropType, set by EnemyFlyer right after Instantiate, chooses
 * its sprite in Start and its effect on pickup. It drifts left, sinks and sways until the player
 * touches it or it falls below the view.
 */
using System;
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    public Sprite ammoSprite;
    public Sprite healthSprite;
    public Sprite rocketSprite;

    public SpriteRenderer spriteRenderer;
    
    protected AudioSource audioPlayer;
    
    public AudioClip ammoSound;
    public AudioClip healthSound;
    public AudioClip rocketsSound;
    
    public int addsHealth;
    public int addsAmmo;
    public int addsRockets;
    public PlayerFlyer flyer;
    public itemType dropType;
    
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            var player = GameObject.FindGameObjectsWithTag("Player")[0].GetComponent<PlayerFlyer>();
            
            switch (dropType)
            {
                case itemType.ammo:
                    // Sounds play on the player's AudioSource because this object is destroyed at
                    // the end of the same call.
                    player.PlayItemDropSound(ammoSound);
                    player.AddAmmo(addsAmmo);
                    break;
                case itemType.health:
                    player.PlayItemDropSound(healthSound);
                    player.AddHp(addsHealth);
                    break;
                case itemType.rockets:
                    player.PlayItemDropSound(rocketsSound);
                    player.AddRockets(addsRockets);
                    break;
            }
            // Every pickup also adds 2 points on top of its effect.
            GameObject.FindWithTag("GameController").GetComponent<GameController>().AddScore(2);
            Destroy(this.gameObject);
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        flyer = GameObject.FindGameObjectsWithTag("Player")[0].GetComponent<PlayerFlyer>();
        audioPlayer = this.gameObject.GetComponent<AudioSource>();

        // Start runs after EnemyFlyer has set dropType, so the sprite matches the drop; any other
        // value falls back to the ammo sprite.
        switch (dropType)
        {
            case itemType.ammo:
                spriteRenderer.sprite = ammoSprite;
                return;
            case itemType.health:
                spriteRenderer.sprite = healthSprite;
                return;
            case itemType.rockets:
                spriteRenderer.sprite = rocketSprite;
                return;
            default:
                spriteRenderer.sprite = ammoSprite;
                return;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The item moves left 2.5 units per second plus a parallax share of the player's forward
        // speed, and falls 1 unit per second.
        var scrollOffset = (flyer.GetSpeed().x * -0.15f - 2.5f) * Time.deltaTime;
    
        transform.position += new Vector3(scrollOffset, -Time.deltaTime, 0);
        // It sways between -15 and 15 degrees, following the sine of game time.
        this.transform.rotation = Quaternion.Euler(0, 0, (float)Math.Sin(Time.time)*15);
        
        if (Camera.main.WorldToViewportPoint(this.transform.position).y < -0.05)
        {
            Destroy(this.gameObject);
        }
    }

    
    
    public enum itemType
    {
        ammo,
        health,
        rockets
    }
}
