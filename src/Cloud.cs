/*
 * Scrolls one background cloud leftward with parallax and recycles it. Start picks a random
 * position and sprite, and Update moves it each frame and puts it back on the right once it leaves
 * the view. CloudSpawner sets the spawn ranges and movingSpeed after Instantiate, before Start
 * runs.
 */
using System;
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer spriteRenderer;
    public Sprite sprite;
    public float spawnXfrom;
    public float spawnXto;
    public float spawnYfrom;
    public float spawnYto;
    public float movingSpeed;

    public PlayerFlyer flyer;
    
    // Start is called before the first frame update
    void Start()
    {
        flyer = GameObject.FindGameObjectsWithTag("Player")[0].GetComponent<PlayerFlyer>();
        // Depth is 200 minus ten times the x scale, so a cloud scaled 3 sits at z 170, nearer than
        // smaller clouds.
        transform.position = new Vector3(UnityEngine.Random.Range(spawnXfrom, spawnXto),
            UnityEngine.Random.Range(spawnYfrom, spawnYto), 200 - (this.transform.localScale.x*10));

        spriteRenderer.sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        // The cloud drifts opposite to the player's forward speed, by 0.15 of it, on top of its
        // own speed.
        var scrollOffset = (flyer.GetSpeed().x * -0.15f) * Time.deltaTime;
        
        transform.position += new Vector3(-movingSpeed * Time.deltaTime + scrollOffset, 0, 0);

        if (Camera.main.WorldToViewportPoint(transform.position).x < -0.5)
        {
            transform.position = new Vector3(15, UnityEngine.Random.Range(spawnYfrom, spawnYto),
                200 - (this.transform.localScale.x*10));
        }
    }
}
