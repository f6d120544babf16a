/*
 * Keeps one audio object alive across scene loads, destroying any duplicate found in Awake.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    void Awake() {
        SetUpSingleton();
    }

    void SetUpSingleton() {
        if(FindObjectsOfType(GetType()).Length > 1) {
            Destroy(gameObject);
        }
        else {
            DontDestroyOnLoad(gameObject);
        }
    }
}
