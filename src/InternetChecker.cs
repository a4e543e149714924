/*
 * Checks network reachability every frame and raises OnInternetLost or OnInternetRestored only
 * when the state changes. When the connection is lost, if the active game isn't "MainMenu" and no
 * MainMenu scene is loaded, it unloads the active game scene and loads MainMenu additively. The
 * instance is a singleton that is created on first access if none exists and survives scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InternetChecker : MonoBehaviour
{
    static InternetChecker instance;

    public static InternetChecker Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("InternetChecker");
                // AddComponent runs Awake at once, and Awake sets instance to this new component.
                instance = obj.AddComponent<InternetChecker>();
            }
            return instance;
        }
    }

    public Action OnInternetLost;
    public Action OnInternetRestored;

    bool wasConnected = true;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        Check();
    }
    public void CheckInternetNow()
    {
        // Forcing wasConnected to true makes a currently offline state count as a fresh loss, so
        // the lost event and the return to the menu run again.
        wasConnected = true;
        Check();
    }

    void Check()
    {
        bool isConnected = Application.internetReachability != NetworkReachability.NotReachable;

        if (wasConnected && !isConnected)
        {
            // Internet lost
            OnInternetLost?.Invoke();

            if (SocketController.ActiveGame != "MainMenu")
            {
                // Load main menu if not loaded
                if (!SceneManager.GetSceneByName("MainMenu").IsValid())
                {
                    MainController.Instance.UnloadSceneAsync(SocketController.ActiveGame);
                    MainController.Instance.LoadScene("MainMenu", LoadSceneMode.Additive);
                }
            }
        }
        else if (!wasConnected && isConnected)
        {
            // Internet restored
            OnInternetRestored?.Invoke();
        }

        // Saving the last state here means each change fires its event on one frame only and not
        // on every frame.
        wasConnected = isConnected;
    }
}
