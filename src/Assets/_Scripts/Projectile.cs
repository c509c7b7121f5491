using UnityEngine;

public class Projectile : MonoBehaviour
{

    public int damage;
    public bool friendly = true;
    public Vector3 velocity;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Translate works in local space, so velocity is relative to the projectile's rotation.
        transform.Translate(velocity * Time.deltaTime);
        //Ends the projectile when it goes off screen
        if (Camera.main.WorldToViewportPoint(transform.position).x > 1.05 || Camera.main.WorldToViewportPoint(transform.position).x < -0.05 || Camera.main.WorldToViewportPoint(transform.position).y > 1.05 || Camera.main.WorldToViewportPoint(transform.position).y < -0.05)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Collides with enemies and enemy projectiles if friendly, damages the player if enemy.
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (friendly)
        {
            if (other.CompareTag("Enemy"))
            {
                Flyer flyer = other.gameObject.GetComponent<Flyer>();
                flyer.SendMessage("DealDamage", damage);
                flyer.SendMessage("PlayHitSound");
                Destroy(gameObject);
            }
            else if (other.CompareTag("EnemyProjectile"))
            {
                // Assumes every enemy projectile carries a Rocket component. Shooting one down
                // scores a point.
                other.gameObject.GetComponent<Rocket>().SendMessage("Explode");
                GameObject.FindWithTag("GameController").GetComponent<GameController>().AddScore(1);
                Destroy(gameObject);

            }
        }
        else if (!friendly && other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Flyer>().SendMessage("DealDamage", damage);
            Destroy(gameObject);
        }
    }
}
