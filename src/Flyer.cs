/*
 * Base class for ships. It moves them with simple acceleration physics from a direction input,
 * tilts them with vertical speed, and handles hp, ammo, shooting and sounds. Controllers feed
 * movement through SetDirectionInput. Update turns that input into velocity, position and rotation
 * and then calls the overridable Cull, while DealDamage calls the overridable Die once hp reaches
 * zero. Start fills ammo as a copy of maxAmmo, so maxAmmo keeps the starting amounts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Flyer : MonoBehaviour
{
    //movement
    public float maxTilt = 45f;

    public float verticalAccelleration = 0.1f;
    public float horizontalAccelleration = 0.04f;
    public float verticalDecelleration = 0.06f;
    public float horizontalDecelleration = 1f;
    public float verticalMaxSpeed = 0.05f;
    public float horizontalMaxSpeed = 0.02f;

    public bool panAudio = true;


    public int maxHp;
    public List<int> maxAmmo;


    protected float tilt;
    protected float speed;

    protected int hp;
    protected List<int> ammo;

    protected Vector2 velocity;
    protected Vector2 directionInput;

    protected AudioSource audioPlayer;

    public List<GameObject> projectiles;
    public List<AudioClip> gunSounds;
    public List<AudioClip> gunEmptySounds;
    public List<AudioClip> hitSounds;
    public List<AudioClip> deathSounds;

    // Start is called before the first frame update
    void Start()
    {
        audioPlayer = this.gameObject.GetComponent<AudioSource>();
        ammo = new List<int>(maxAmmo);
        hp = maxHp;
    }

    // Update is called once per frame
    void Update()
    {
        var dTime = Time.deltaTime;

        // While input is held, velocity grows by input times acceleration per second and is
        // clamped to plus or minus the max speed. For example, 0.04 at a frame time of 0.02 adds
        // 0.0008 per frame.
        if (directionInput.x != 0) //If ship wanted to move
        {
            velocity.x += directionInput.x * horizontalAccelleration * dTime;
            if (velocity.x > horizontalMaxSpeed)
            {
                velocity.x = horizontalMaxSpeed;
            }
            else if (velocity.x < -1 * horizontalMaxSpeed)
            {
                velocity.x = -1 * horizontalMaxSpeed;
            }
        }
        else //No input
        {
            // Without input, speed moves toward zero by the deceleration per second. It snaps to
            // zero when within one frame's step, so it cannot overshoot and flip sign.
            if (Math.Abs(velocity.x) <= (horizontalDecelleration * dTime)) //If close to zero
            {
                velocity.x = 0;
            }
            else if (velocity.x > 0) //Slow down positive velocity
            {
                velocity.x -= horizontalDecelleration * dTime;
            }
            else if (velocity.x < 0) //Slow down negative velocity
            {
                velocity.x += horizontalDecelleration * dTime;
            }
        }

        if (directionInput.y != 0) //If ship wanted to move
        {
            velocity.y += directionInput.y * verticalAccelleration * dTime;
            if (velocity.y > verticalMaxSpeed)
            {
                velocity.y = verticalMaxSpeed;
            }
            else if (velocity.y < -1 * verticalMaxSpeed)
            {
                velocity.y = -1 * verticalMaxSpeed;
            }
        }
        else //No input
        {
            if (Math.Abs(velocity.y) <= (verticalDecelleration * dTime)) //If close to zero
            {
                velocity.y = 0;
            }
            else if (velocity.y > 0) //Slow down positive velocity
            {
                velocity.y -= verticalDecelleration * dTime;
            }
            else if (velocity.y < 0) //Slow down negative velocity
            {
                velocity.y += verticalDecelleration * dTime;
            }
        }

        // Tilt scales with vertical speed: at a full upward speed of 0.05 it reaches maxTilt, 45
        // degrees. Objects tagged Enemy get the opposite sign.
        tilt = maxTilt * (velocity.y / verticalMaxSpeed);
        
        if (this.gameObject.CompareTag("Enemy"))
        {
            tilt *= -1;
        }

        transform.position += new Vector3(velocity.x, velocity.y, 0) * dTime;
        transform.rotation = Quaternion.Euler(0, 0, tilt);

        if (audioPlayer != null)
        {
            // Pitch rises with forward speed, at 1 plus one hundredth of the x velocity.
            audioPlayer.pitch = 1 + (velocity.x/100);
        }

        if (panAudio)
        {
            // Viewport x runs from 0 to 1 across the screen, so subtracting 0.5 pans from -0.5 at
            // the left edge to 0.5 at the right.
            float pan = Camera.main.WorldToViewportPoint(this.transform.position).x - 0.5f;
            if (audioPlayer != null)
            {
                audioPlayer.panStereo = pan;
            }
        }
    
        // Cull runs last, after the move, so subclasses test the new position and may destroy the
        // object.
        Cull();
 
    }

    public Vector2 GetSpeed()
    {
        return this.velocity;
    }

    public void SetDirectionInput(Vector2 input)
    {
        this.directionInput = input;
    }

    public void DealDamage(int damage)
    {
        // Every call that leaves hp at zero or below calls Die.
        hp -= damage;
        if (hp <= 0)
        {
            Die();
        }
    }

    public void PlayHitSound()
    {
        if (hitSounds.Count >= 1)
        {
            audioPlayer.PlayOneShot(hitSounds[UnityEngine.Random.Range(0, hitSounds.Count)]);
        }
    }
    
    public void PlayItemDropSound(AudioClip clip)
    {
        audioPlayer.PlayOneShot(clip, 2);
    }

    public void Shoot(int weaponIndex, int childIndex = 0)
    {
        // Shooting needs ammo for weaponIndex. The projectile spawns at the given child transform
        // and adds the ship's velocity to its own.
        if (ammo[weaponIndex] > 0)
        {
            var weaponTransform = this.transform.GetChild(childIndex);
            var projectile = Instantiate(projectiles[weaponIndex], weaponTransform.position, weaponTransform.rotation).GetComponent<Projectile>();
            projectile.velocity += new Vector3(velocity.x, velocity.y, 0);
            
            // The gun sound is optional: it plays only when a clip exists for this weapon and an
            // AudioSource is present.
            if (gunSounds.Count > weaponIndex  && gunSounds[weaponIndex] != null && audioPlayer != null)
            {
                audioPlayer.PlayOneShot(gunSounds[weaponIndex]);
            }

            ammo[weaponIndex] -= 1;
            if (ammo[weaponIndex] <= 2)
            {
                this.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
            }
            if (ammo[weaponIndex] <= 0)
            {
                // Once a weapon runs empty, the sprite at its mount is hidden.
                weaponTransform.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
        else if (gunEmptySounds.Count > weaponIndex && gunEmptySounds[weaponIndex] != null && audioPlayer != null)
        {
            audioPlayer.PlayOneShot(gunEmptySounds[weaponIndex]);
        }
    }

    public bool HasAmmo(int weaponIndex)
    {
        return ammo[weaponIndex] > 0;
    }
    protected virtual void Die()
    {
    }
    protected virtual void Cull()
    {
    }


}
