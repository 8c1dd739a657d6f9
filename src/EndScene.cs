/*
 * Loads the scene named by sceneName on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndScene : MonoBehaviour
{
    public string sceneName;
    public void LoadScene(){
        SceneManager.LoadScene(sceneName);
    }
}
