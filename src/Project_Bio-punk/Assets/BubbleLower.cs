/*
 * Lower-row bubble that starts hidden and, while inside the input window, takes the player's first
 * letter key. It compares that key with the upper bubble's letter held by the game manager, then
 * plays a sound, sets a sprite, and adds to or subtracts from the score. A bubble that moves past
 * x = 1.5 while still hidden counts as one miss. Once type changes from "hidden", the bubble stops
 * reacting to further keys and misses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 

///
/// Class revolving around controls and behaviour of the bubble itself
///
public class BubbleLower : MonoBehaviour
{

    private SpriteRenderer spriteRenderer;
    public AudioSource audioSource; 
    public AudioClip[] audioClips;
    private MyGameManager gameManager;
    public Sprite[] sprites;
    public bool isAccessible;
    public float inputStartCoordinate, inputStopCoordinate;
    public string type;

    ///
    ///Assigning references of gameManager, audioSource and initializing the default type of hidden bubbles
    ///
    void Awake() {
        gameManager = FindObjectOfType<MyGameManager>();
        audioSource = GetComponent<AudioSource>();
        type = "hidden";
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Index 0 is the hidden sprite, reveals use indexes 1 to 8, and the missed sprite is 9, so
        // sprites needs ten entries.
        spriteRenderer.sprite = sprites[0];
    }

    void OnBecameInvisible() {
        Destroy(gameObject);
    }

    void BeAccessed()
    {
        if(transform.position.x >= inputStartCoordinate && transform.position.x <= inputStopCoordinate) {
            isAccessible = true;
        } else {
            isAccessible = false;
        }
        if(isAccessible) {
            // Only registers this object with the manager; the upper letter used for comparison
            // arrives separately through upperType.
            gameManager.LowerBubble = gameObject;
        }
    }

    void Update()
    {
        BeAccessed();
        if(isAccessible) {
            InputLetters();
        }
        // Setting type to "failed" makes this fire in a single frame, and a bubble already
        // answered is skipped because its type is a letter.
        if (transform.position.x > 1.5 && type == "hidden") {
            gameManager.SubstractfromScore();
            type = "failed";
            spriteRenderer.sprite = sprites[9];
        }
    }

    ///
    ///Setting what sounds and sprites should be played upon user input
    ///
    public void InputLetters() {       
        // Only the first press counts, because each branch sets type to a letter and this test
        // then fails; a non-empty inputString requires that a character was typed in that frame.
        if(Input.anyKeyDown && type == "hidden" && Input.inputString != "") {            
            // Scoring pairs are T under A, A under T, G under C and C under G. Clip indexes are
            // even for a match and odd for a mismatch: T over A plays clip 0 and sprite 4, while T
            // over G plays clip 1 and sprite 3.
            if(Input.GetKeyDown(KeyCode.T)) {
                type = "T";
                gameManager.lowerType = type;
                if(gameManager.upperType == "A") {
                    audioSource.clip = audioClips[0];
                    audioSource.Play();
                    spriteRenderer.sprite = sprites[4];
                    gameManager.AddToScore();
                }
                else {
                    audioSource.clip = audioClips[1];
                    audioSource.Play();
                    spriteRenderer.sprite = sprites[3];
                    gameManager.SubstractfromScore();
                }
            }
            if(Input.GetKeyDown(KeyCode.A)) {
                type = "A";
                gameManager.lowerType = type;
                if(gameManager.upperType == "T") {
                    audioSource.clip = audioClips[2];
                    audioSource.Play();
                    spriteRenderer.sprite = sprites[2];
                    gameManager.AddToScore();
                }
                else {
                    audioSource.clip = audioClips[3];
                    audioSource.Play();
                    spriteRenderer.sprite = sprites[1];
                    gameManager.SubstractfromScore();
                }
            }
            if(Input.GetKeyDown(KeyCode.G)) {
                type = "G";
                gameManager.lowerType = type;
                if(gameManager.upperType == "C") {
                    audioSource.clip = audioClips[4];
                    audioSource.Play();
                    spriteRenderer.sprite = sprites[8];
                    gameManager.AddToScore();
                }
                else {
                    audioSource.clip = audioClips[5];
                    audioSource.Play();
                    spriteRenderer.sprite = sprites[7];
                    gameManager.SubstractfromScore();
                }
            }
            if(Input.GetKeyDown(KeyCode.C)) {
                type = "C";
                gameManager.lowerType = type;
                if(gameManager.upperType == "G") {
                    audioSource.clip = audioClips[6];
                    audioSource.Play();
                    spriteRenderer.sprite = sprites[6];
                    gameManager.AddToScore();
                }
                else {
                    audioSource.clip = audioClips[7];
                    audioSource.Play();
                    spriteRenderer.sprite = sprites[5];
                    gameManager.SubstractfromScore();
                }
            }
        } 
    }    
}
