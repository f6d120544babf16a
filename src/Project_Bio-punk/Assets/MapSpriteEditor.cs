/*
 * Shows one object from HumanObjects according to the game manager's current level and hides the
 * rest. Awake starts with the first entry shown. SpawnSprite, called by MyGameManager when levels
 * change, shows entry level − 1 for levels 1 to 4 and leaves the display unchanged for any other
 * level.
 */
using UnityEngine;

public class MapSpriteEditor : MonoBehaviour
{
    private bool isDisabled = true;
    private MyGameManager gameManager;
    public GameObject[] HumanObjects;

    public void Awake()
    {
        gameManager = FindObjectOfType<MyGameManager>();
        // HumanObjects needs at least one entry for Awake and four for level 4, or the fixed
        // indexes fall outside the array.
        for(int i = 0; i < HumanObjects.Length;i++)
        {
            HumanObjects[i].SetActive(false);
        }
        HumanObjects[0].SetActive(true);
    }

    public void SpawnSprite()
    {
        // For example, level 3 hides every entry and then activates HumanObjects[2].
        if(gameManager.currentLevel == 1)
        {
            for(int i = 0; i < HumanObjects.Length;i++)
            {
                HumanObjects[i].SetActive(false);
            }
            HumanObjects[0].SetActive(true);
        }
        else if(gameManager.currentLevel == 2)
        {
            for(int i = 0; i < HumanObjects.Length;i++)
            {
                HumanObjects[i].SetActive(false);
            }
            HumanObjects[1].SetActive(true);
            Debug.Log("Rendered second sprite");
        }
        else if(gameManager.currentLevel == 3)
        {
            for(int i = 0; i < HumanObjects.Length;i++)
            {
                HumanObjects[i].SetActive(false);
            }
            HumanObjects[2].SetActive(true);
            Debug.Log("Rendered second sprite");
        }
        else if(gameManager.currentLevel == 4)
        {
            for(int i = 0; i < HumanObjects.Length;i++)
            {
                HumanObjects[i].SetActive(false);
            }
            HumanObjects[3].SetActive(true);
            Debug.Log("Rendered second sprite");
        }
    }

}
