/*
 * Keeps the logged-in user's details from the login reply (user_login_accepted, dispatched by the
 * Receiver as USER_DATA) for the lobby and the games, and updates the balance. Lives in the Main
 * scene and survives scene loads; a later copy destroys itself.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class UserDetails
{
    public string user_name = "";
    public double coin_balance;
    public string DRAW_GAMES = "";   // "~"-separated game tokens, e.g. "DG_tripleTimer~DG_spin95Timer~"
}

public class DataHandler : MonoBehaviour
{
    public static DataHandler Instance;

    private UserDetails userDetails = new UserDetails();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        EventDispatcher.Instance.Subscribe<string>("USER_DATA", OnUserData);
    }

    private void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe<string>("USER_DATA", OnUserData);
    }

    private void OnUserData(string json)
    {
        userDetails = JsonConvert.DeserializeObject<UserDetails>(json);
        Globe.userName = userDetails.user_name;
        Globe.userCoins = userDetails.coin_balance;
        EventDispatcher.Instance.Dispatch("USER_DATA_UPDATED");
    }

    public UserDetails GetUserDetails()
    {
        return userDetails;
    }

    public void SetUserBalance(double balance)
    {
        userDetails.coin_balance = balance;
        Globe.userCoins = balance;
        EventDispatcher.Instance.Dispatch("USER_DATA_UPDATED");
    }
}
