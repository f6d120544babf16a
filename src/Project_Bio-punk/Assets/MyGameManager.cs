/*
 * Central game state shared by the bubbles and the map sprite. It holds the letters and objects of
 * the bubbles in the input window, plus the score and level, and it sets Time.timeScale and the
 * shown human sprite per level. Bubbles call AddToScore and SubstractfromScore, which change score
 * and level and call LevelIncrease to apply speed and sprite. Behaviour depends on whether the
 * active scene is the tutorial or the game scene, as read in Start.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;


public class MyGameManager : MonoBehaviour
{
    public LevelManager levelManager;
    public MapSpriteEditor MapSpriteEditor;
    public GameObject UpperBubble;
    public GameObject LowerBubble;
    public string upperType;
    public string lowerType;
    public Spawner upperSpawner, lowerSpawner;
    public float timeFactor = 1f;
    public int currentScore;
    public int currentLevel;
    public int currentLives;
    private float currentSpeed;
    public string tutorialLevelName = "Tutorial";
    public string gameLevelName = "SampleScene";
    private string currentSceneName = "";

    void Start()
    {
        // The scene name is cached once here; in any other scene, the score and level methods
        // change nothing.
        currentSceneName = levelManager.getScene(); 
        if (currentSceneName != tutorialLevelName && currentSceneName != gameLevelName) //available scenes 
        {
            Debug.LogWarning("SCENES GOT MESSED UP");
        }  
        // MapSpriteEditor must be found before LevelIncrease below, which calls SpawnSprite on it.
        MapSpriteEditor = FindObjectOfType<MapSpriteEditor>();
        currentLevel = 1;
        currentScore = 0;
        Debug.Log("Current Level " + currentLevel);
        Debug.Log("Current Score " + currentScore);
        LevelIncrease();
    }

    public void AddToScore() {
        if (currentSceneName == gameLevelName ) 
        {
            // Three correct answers in the game scene raise the level by one and reset the score:
            // score 2 becoming 3 moves level 1 to 2, and the score then returns to 0.
            currentScore++;
            Debug.Log(currentScore);
            if (currentScore >= 3) {
                currentLevel++;
                LevelIncrease();
                Debug.LogWarning("Current level" + currentLevel);
                currentScore=0;
            }
        }
        else if ( currentSceneName == tutorialLevelName)
        {
            currentScore++;
            // The tutorial ends on exactly the tenth correct answer by loading the menu scene; the
            // tutorial score is never reset here.
            if (currentScore == 10) {
                levelManager.LoadScene("menu");
            }
        }
    }

    public void SubstractfromScore()
    {
        if (currentSceneName == gameLevelName ) { 
            // Any miss in the game scene drops one level and clears progress toward the next;
            // reaching level 0 leads to game over through LevelIncrease.
            currentScore = 0;
            currentLevel--;
            Debug.LogWarning(currentLevel);
            if(currentLevel == 0)
            {
                Debug.LogWarning("CURRENT LEVEL: " + currentLevel + ", YOU LOST");
            }
            LevelIncrease();
        }
        else if ( currentSceneName == tutorialLevelName)
        {
            Debug.LogWarning("That's where you would lose points/levels if it wasn't for the tutorial");
        }

    }

    private void LoadGameOverLevel()
    {
        levelManager.LoadScene("GameOver");
    }
    
    public void LevelIncrease(){
        float speed = 0f;
        if (currentSceneName == gameLevelName) 
        {
            // Levels below 0 are clamped to 0 with no speed change or game over, and levels above
            // 4 match no branch, so speed and sprite stay as they were.
            if(currentLevel < 0)
            {
                currentLevel = 0;
            }
            else if(currentLevel == 0)
            {
                speed = 0.1f;
                Time.timeScale = speed;
                MapSpriteEditor.SpawnSprite();
                // Invoke runs on scaled time, so at timeScale 0.1 the 0.1 s delay lasts about one
                // real second before the GameOver scene loads.
                Invoke("LoadGameOverLevel",0.1f);
                
            }
            else if(currentLevel == 1)
            {
                // Speeds per level are 1.25, 1.75, 2 and 2.5 for levels 1 to 4, applied as
                // Time.timeScale.
                speed = 1.25f;
                if (currentSpeed < speed) //in case that speed has been already increased (so that the LevelIncrease method isn't being called multiple times with the same result)
                {
                    Time.timeScale = speed;
                }
                else
                {
                    currentSpeed = speed;
                }
                
                MapSpriteEditor.SpawnSprite();
            }
            else if(currentLevel == 2)
            {
                speed = 1.75f;
                if (currentSpeed < speed)
                {
                    Time.timeScale = speed;
                }
                else
                {
                    currentSpeed = speed;
                }
                MapSpriteEditor.SpawnSprite();
            }
            else if(currentLevel == 3)
            {
                speed = 2;
                if (currentSpeed < speed)
                {
                    Time.timeScale = speed;
                }
                else
                {
                    currentSpeed = speed;
                }
                MapSpriteEditor.SpawnSprite();
            }
            else if(currentLevel == 4)
            {
                speed = 2.5f;
                if (currentSpeed < speed)
                {
                    Time.timeScale = speed;
                }
                else
                {
                    currentSpeed = speed;
                }
                MapSpriteEditor.SpawnSprite();
            }
        }
        else if (currentSceneName == tutorialLevelName)
        {
            // The tutorial runs at a fixed scale of 1.25 whatever the level.
            speed = 1.25f;
            Time.timeScale = speed;
            MapSpriteEditor.SpawnSprite();
        }
    }
}
