/*
 * Enemy ship built on Flyer. It rams the player, and on death it plays a sound, dives away greyed
 * out, may drop an item, and reports score and its removal to GameController. The dead flag makes
 * GameController's enemy count drop once, either in Die or when a still-living enemy is culled off
 * screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFlyer : Flyer
{
    public int ramDamage;
    public int score = 10;
    public int ammoDropChance = 2;
    public int healthDropChance = 2;
    public int rocketsDropChance = 2;
    public int itemDropRate = 3;
    bool dead;

    public ItemDrop itemDrop;
    public List<AudioClip> ramSounds;
    
    GameController gameController;
    
    // Start is called before the first frame update
    void Start()
    {
        // Repeats Flyer's setup of audio, the ammo copy and hp, then finds the GameController by
        // tag.
        audioPlayer = this.gameObject.GetComponent<AudioSource>();
        ammo = new List<int>(maxAmmo);
        hp = maxHp;
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Flyer>().SendMessage("DealDamage", ramDamage);
            if (ramSounds.Count >= 1)
            {
                audioPlayer.PlayOneShot(ramSounds[UnityEngine.Random.Range(0, ramSounds.Count)], 2);
            }
            // Ramming always costs the enemy its life, whatever its hp.
            Die();
        }
    }

    protected override void Die()
    {
        if (deathSounds.Count >= 1)
        {
            audioPlayer.PlayOneShot(deathSounds[UnityEngine.Random.Range(0, deathSounds.Count)], 3);
        }
        

        dead = true;
        Debug.Log(this.gameObject + " died");
        GetComponent<Collider2D>().enabled = false;
        // Steering down-left with a larger tilt makes the wreck dive off screen, where Cull
        // destroys it.
        SetDirectionInput(new Vector2(-1, -1));
        maxTilt = 50;

        // Random.Range with ints excludes the top value, so an item drops 1 time in itemDropRate,
        // e.g. 1 in 3.
        if (UnityEngine.Random.Range(0, itemDropRate) == 0)
        {
            // Each type goes into the list as many times as its chance, so with 2, 2, 2 each type
            // is picked 2 times in 6. At least one chance must be positive, or the list stays
            // empty.
            List<ItemDrop.itemType> distributionList = new List<ItemDrop.itemType>();
            void addToDistributionList(ItemDrop.itemType type, int amount)
            {
                for (int i = 0; i < amount; i++)
                {
                    distributionList.Add(type);
                }
            }

            addToDistributionList(ItemDrop.itemType.ammo, ammoDropChance);
            addToDistributionList(ItemDrop.itemType.health, healthDropChance);
            addToDistributionList(ItemDrop.itemType.rockets, rocketsDropChance);

            var type = distributionList[UnityEngine.Random.Range(0, distributionList.Count)];
    
            var item = Instantiate(itemDrop, transform.position, Quaternion.identity).GetComponent<ItemDrop>();
            item.dropType = type;
        }

        GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.6f, 0.6f, 1);
        
        gameController.SendMessage("AddScore", score);
        gameController.SendMessage("EnemyDied");
        
        Destroy(GetComponent<EnemyController>());
    }

    protected override void Cull()
    {
        // Enemies are removed only past the left or bottom edge, 5 percent outside the view; the
        // top and right edges are not checked.
        if (Camera.main.WorldToViewportPoint(this.transform.position).x < -0.05 ||
            Camera.main.WorldToViewportPoint(this.transform.position).y < -0.05)
        {
            if (!dead)
            {
                gameController.SendMessage("EnemyDied");
            }
            Destroy(this.gameObject);
        }
    }

    public bool IsDead()
    {
        return this.dead;
    }
}
