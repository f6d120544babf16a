/*
 * Launches bubbles along x at bubbleSpeed from (xpos, ypos). One is started in Start, and another
 * whenever the last spawned bubble is at least spawnDistance from the spawner.
 */
using UnityEngine;
using UnityEngine.Events;

public class Spawner : MonoBehaviour
{
    [SerializeField] private GameObject bubblePrefab;
    private Rigidbody2D rb;
    public float xpos, ypos;
    public float bubbleSpeed;
    public float spawnDistance = 7f;

    
    public void Start()
    {
        rb = FindObjectOfType<Rigidbody2D>();
        SpawnBubble();        
    }
    private void SpawnBubble() {
        Vector3 spawnPosition = new Vector3(xpos, ypos);
        // The field then holds the newest bubble, which the next spawn clones and Update measures
        // from.
        bubblePrefab = Instantiate(bubblePrefab, spawnPosition, Quaternion.identity);
        bubblePrefab.GetComponent<Rigidbody2D>().velocity = new Vector2(bubbleSpeed, 0);
    }

    public void Update()
    {
        if (Vector3.Distance(transform.position, bubblePrefab.transform.position) >= spawnDistance){
            SpawnBubble();
        }
    }
}
