/*
 * Tells which content scene is open, so a dropped WebGL socket can reload it: the scene of the
 * active game (SocketController.ActiveGame) while it is loaded, else the login scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public static SceneLoader instance;

    private void Awake()
    {
        if (instance == null) instance = this;
        else if (instance != this) Destroy(gameObject);
    }

    public string GetActiveSceneName()
    {
        string active = SocketController.ActiveGame;
        if (!string.IsNullOrEmpty(active) && SceneManager.GetSceneByName(active).isLoaded)
            return active;
        return SceneConstants.MAINMENU_SCENE;
    }
}
