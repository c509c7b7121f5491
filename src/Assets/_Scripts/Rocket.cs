using UnityEngine;
using System.Collections;

public class Rocket : Projectile
{
    public AudioSource audioPlayer;
    public AudioClip explosionAudio;

    public void Explode()
    {
        // The sprite, body and collider are removed so the rocket vanishes and stops colliding.
        audioPlayer.PlayOneShot(explosionAudio);
        Destroy(GetComponent<SpriteRenderer>());
        Destroy(GetComponent<Rigidbody2D>());
        Destroy(GetComponent<BoxCollider2D>());
        // The object stays alive for 2 seconds so the explosion clip is not cut short when the
        // AudioSource is on it.
        StartCoroutine(ExplosionCoroutine()); //begin explosion counting for destroying the object
    }

    /// <summary>
    /// Damages the player if enemy, damages enemy planes and explodes enemy projectiles if friendly
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (friendly)
        {
            if (other.CompareTag("Enemy"))
            {
                Debug.Log("Hit an enemy Plane");
                other.gameObject.GetComponent<Flyer>().SendMessage("DealDamage", damage);
                Explode();
            }
            else if (other.CompareTag("EnemyProjectile"))
            {
                other.gameObject.GetComponent<Rocket>().SendMessage("Explode");
                Explode();
            }
        }
        else if (!friendly && other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Flyer>().SendMessage("DealDamage", damage);
            Explode();
        }
    }

    IEnumerator ExplosionCoroutine()
    {
        yield return new WaitForSeconds(2f);//wait 2s and then destroy the rocket.
        Destroy(gameObject);
    }


}
