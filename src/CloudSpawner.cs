/*
 * Creates cloudAmount clouds once at startup, giving each a random size that sets its scale, speed
 * and transparency; after that the clouds move themselves.
 */
using System;
using UnityEngine;

public class CloudSpawner : MonoBehaviour
{
    public int cloudAmount;
    public float spawnXfrom;
    public float spawnXto;
    public float spawnYfrom;
    public float spawnYto;
    public float movingSpeedMultiplier;
    public float scaleMultiplier;
    public float minCloudSize;
    public float maxCloudSize;
    public Cloud cloudObject;

    // Start is called before the first frame update
    void Start()
    {    
        for (int i = 0; i < cloudAmount; i++)
        {
            var cloud = Instantiate(cloudObject, new Vector3(0, 0, 0), Quaternion.identity).GetComponent<Cloud>();
            cloud.spawnXfrom = spawnXfrom;
            cloud.spawnXto = spawnXto;
            cloud.spawnYfrom = spawnYfrom;
            cloud.spawnYto = spawnYto;
            var size = UnityEngine.Random.Range(minCloudSize, maxCloudSize);
            // Bigger clouds drift slower: size 2 with multiplier 0.2 gives a speed of 0.6.
            cloud.movingSpeed = 1 - (size*movingSpeedMultiplier);
            cloud.transform.localScale = new Vector3(size*scaleMultiplier, size*scaleMultiplier, 1);
            // Alpha is 1.2 minus a random amount up to size times 0.03, so larger clouds may come
            // out fainter.
            cloud.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1,
                1.2f - UnityEngine.Random.Range(0, (size * 0.03f)));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
