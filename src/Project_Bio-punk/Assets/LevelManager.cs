using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public string getScene (){
        return SceneManager.GetActiveScene().name; 
    }
    /// <summary>
    /// The name must match a scene added to the build.
    /// </summary>
    public void LoadScene(string sceneName) {
        SceneManager.LoadScene(sceneName);
    }
    public void Quit() {
        Application.Quit(); //only works in case of a build application of the game, not the editor 
    }
}
