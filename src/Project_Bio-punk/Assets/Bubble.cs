/*
 * Upper-row bubble that picks one of four letters at random and shows that letter's sprite. While
 * its x position lies inside the input window, it writes its letter and its object to the game
 * manager every frame. Pressing the complementary key while it is in the window switches it to the
 * paired sprite. Scoring happens in the lower bubble, which compares its own key with the
 * upperType written here. The bubble destroys itself once no camera renders it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bubble : MonoBehaviour
{
    private MyGameManager gameManager;
    private SpriteRenderer spriteRenderer;
    public Sprite[] sprites;
    public bool isAccessible;
    public float inputStartCoordinate, inputStopCoordinate;
    public string type;

    void Awake()
    {
        gameManager = FindObjectOfType<MyGameManager>();
        // Random.Range with floats includes both ends, and the chain below covers every value from
        // 0 to 1, so each letter gets about a quarter of spawns and type is always set.
        float randomValue = Random.Range(0f, 1f);
        if (randomValue <= 0.25f) {
                type = "A";
        }
        else if (randomValue > 0.25f && randomValue <= 0.5f) {
            type = "T";
        }
        else if (randomValue > 0.5f && randomValue <= 0.75f) {
            type = "G";
        }
        else if (randomValue > 0.75f) {
            type = "C";
        }
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Sprite indexes are A 0, T 2, G 4 and C 6, and each letter's pressed sprite sits at the
        // next index, so sprites needs at least eight entries.
        if (type == "A") {
            spriteRenderer.sprite = sprites[0];
        }
        else if (type == "T") {
            spriteRenderer.sprite = sprites[2];
        }
        else if (type == "C") {
            spriteRenderer.sprite = sprites[6];
        }
        else if (type == "G") {
            spriteRenderer.sprite = sprites[4];
        }
    }

    void OnBecameInvisible() {
        Destroy(gameObject);
    }

    void BeAccessed()
    {
        // Window bounds are inclusive: with a start of 0 and a stop of 1, x = 1 is accessible and
        // x = 1.01 is not.
        if(transform.position.x >= inputStartCoordinate && transform.position.x <= inputStopCoordinate) {
            isAccessible = true;
        }
        else {
            isAccessible = false;
        }
        if(isAccessible) {
            gameManager.upperType = type;
            gameManager.UpperBubble = gameObject;
        }
    }

    void Update()
    {
        BeAccessed();
        if(isAccessible) {
            if(type == "A") {
                if(Input.GetKeyDown(KeyCode.T)) {
                    spriteRenderer.sprite = sprites[1];
                }
            }
            else if(type == "T") {
                if(Input.GetKeyDown(KeyCode.A)) {
                    spriteRenderer.sprite = sprites[3];
                }
            }
            else if(type == "G") {
                if(Input.GetKeyDown(KeyCode.C)) {
                    spriteRenderer.sprite = sprites[5];
                }
            }
            else if(type == "C") {
                if(Input.GetKeyDown(KeyCode.G)) {
                    spriteRenderer.sprite = sprites[7];
                }
            }
        }
    }
}
