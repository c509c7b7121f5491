/*
 * Player aircraft built on Flyer: it keeps two ammo counters (slot 0 the gun, slot 1 rockets) plus
 * hit points, clamps refills to their maxima, and messages the HUD after each change. Start must
 * run before any ammo call, since it creates the ammo list. Shooting spawns the weapon's
 * projectile at the child transform with the same index. When hp reaches zero, the collider is
 * disabled and PlayerController is removed. Drifting past the left or bottom edge of the view ends
 * the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerFlyer : Flyer
{
    public bool dead;
    public HudController hud;

    private void Start()
    {
        audioPlayer = gameObject.GetComponent<AudioSource>();

        ammo = new List<int>();
        ammo.Add(maxAmmo[0]);
        // The rocket slot starts at 10, not at maxAmmo[1].
        ammo.Add(10);
        hp = maxHp;
    }

    override protected void Die()
    {
        if (deathSounds.Count >= 1)
        {
            audioPlayer.PlayOneShot(deathSounds[Random.Range(0, deathSounds.Count)], 3);
        }
        dead = true;

        Debug.Log(gameObject + " died");
        GetComponent<Collider2D>().enabled = false;

        // Steers the dead plane right and down (1, -1) and allows a steeper tilt of 50.
        SetDirectionInput(new Vector2(1, -1));
        maxTilt = 50;
        GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.6f, 0.6f, 1);
        Destroy(GetComponent<PlayerController>());
    }

    /// <summary>
    /// Sets rocket amount to specified amount. To add or remove rockets, use the AddRockets function instead.
    /// </summary>
    /// <param name="amount"></param>
    public void SetRockets(int amount)
    {
        ammo[1] = amount;
        hud.SendMessage("UpdateRockets");
    }

    /// <summary>
    /// Returns the amount of ammo in the selected weapon.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetAmmo(int index)
    {
        return ammo[index];
    }

    /// <summary>
    /// Returns a percentage representing the ammo left in the selected weapon.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public float GetAmmoPercent(int index)
    {
        // The float cast avoids integer division: 30 of 60 gives 0.5 rather than 0.
        return (float)ammo[index] / maxAmmo[index];
    }
    /// <summary>
    /// Returns a percentage representing the remaining health.
    /// </summary>
    /// <returns></returns>
    public float GetHpPercent()
    {
        return (float)hp / maxHp;
    }

    public void AddAmmo(int amount)
    {
        ammo[0] += amount;
        if(ammo[0] > maxAmmo[0])
        {
            ammo[0] = maxAmmo[0];
        }
        hud.SendMessage("UpdateAmmo");
    }

    public void AddRockets(int amount)
    {
        ammo[1] += amount;
        if (ammo[1] > maxAmmo[1])
        {
            ammo[1] = maxAmmo[1];
        }
        hud.SendMessage("UpdateRockets");
        // Child 1 is the rocket hardpoint Shoot(1) fires from. Its sprite is shown on refill and
        // hidden once rockets run out.
        transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
    }

    public void AddHp(int amount)
    {
        hp += amount;
        if (hp > maxHp)
        {
            hp = maxHp;
        }
        hud.SendMessage("UpdateHp");

    }
    /// <summary>
    /// Shoots from the projectile and hardpoint with the specified indices.
    /// </summary>
    /// <param name="weaponIndex"></param>
    public void Shoot(int weaponIndex, int childIndex = 0)
    {
        // An empty weapon only plays its empty sound and fires nothing.
        if (ammo[weaponIndex] > 0)
        {
            var weaponTransform = transform.GetChild(weaponIndex);
            GameObject bulletObj = Instantiate(projectiles[weaponIndex], weaponTransform.position, weaponTransform.rotation);
            // Adding the plane's own velocity makes the shot inherit its motion.
            bulletObj.GetComponent<Projectile>().velocity += new Vector3(velocity.x, velocity.y, 0);


            if (gunSounds.Count > weaponIndex && gunSounds[weaponIndex] != null && audioPlayer != null)
            {
                audioPlayer.PlayOneShot(gunSounds[weaponIndex]);
            }
            ammo[weaponIndex]--;
            hud.SendMessage("UpdateAmmo");
            // Both HUD counters are refreshed, whichever weapon fired.
            hud.SendMessage("UpdateRockets");
            if (ammo[weaponIndex] <= 0 && weaponIndex == 1)
            {
                weaponTransform.GetComponent<SpriteRenderer>().enabled = false;
            }

        }
        else
        {
            if (gunSounds.Count > weaponIndex && gunEmptySounds[weaponIndex] != null && audioPlayer != null)
            {
                audioPlayer.PlayOneShot(gunEmptySounds[weaponIndex]);
            }
        }
    }

    public void DealDamage(int damage)
    {
        hp -= damage;
        hud.SendMessage("UpdateHp");
        // hp can go below zero, and Die runs on each call that leaves hp at or below zero.
        if (hp <= 0)
        {
            Die();
        }
    }

    protected override void Cull()
    {
        // In viewport units, x < -0.05 is just past the left edge and y < -0.1 is just below the
        // bottom. The right and top edges never end the game.
        if (Camera.main.WorldToViewportPoint(transform.position).x < -0.05 || Camera.main.WorldToViewportPoint(transform.position).y < -0.1)
        {
            GameObject.FindWithTag("GameController").GetComponent<GameController>().GameOver();
        }
    }
}
