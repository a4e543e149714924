/*
 * Drives the bet-history panel over the dedicated history socket. RequestHistory shows the empty
 * panel straight away when no games were played; otherwise it starts the socket. Update polls the
 * static jsonMessage written by the socket thread. A "user_session_key" reply stores the key and
 * sends the "info" request; an "info_details_received" reply is parsed into rows and totals, the
 * panel opens, and the connection is stopped.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same field layout as Spin95TimerHistoryRoot; both map by field name onto the history reply JSON.
/// </summary>
[System.Serializable]
public class ABTimerHistoryRoot
{
    public string session_key;
    public string msg;
    public List<double> winning_money;
    public List<double> total_bet;
    public List<string> hand_id;
    public List<int> winning_no;
    public List<int> slot_no;
    public string game;
}
[System.Serializable]
public class Spin95TimerHistoryRoot
{
    public string session_key;
    public string msg;
    public List<double> winning_money;
    public List<double> total_bet;
    public List<string> hand_id;
    public List<int> winning_no;
    public List<int> slot_no;
    public string game;
}
public class Spin95TimerHistoryReceiver : MonoBehaviour
{
    /// <summary>
    /// Key issued by the history server, sent alongside Globe.SessionKey in the info request.
    /// </summary>
    public static string SessionKey;
    [SerializeField] Spin95SocketControllerHistory socket;

    [SerializeField][Header("History Receiver")][Space(5)] bool isServerStarted;
    [Space(5)][Header("History Details and Prefab")]

    [SerializeField] Spin95TimerHistoryRoot historyDetails;
    [SerializeField] GameObject historyDetailsPrefab;
    [SerializeField] Transform historyParent;
    [SerializeField] GameObject historyPanel;
    [SerializeField] TextMeshProUGUI TotalPlay, TotalWon;

    [Space(5)][SerializeField] AudioSource buttonClickSound;
    public bool isWebGL;
    /// <summary>
    /// Written by the history socket's background thread and read and cleared here on the main
    /// thread.
    /// </summary>
    public static string jsonMessage;
    private int no;
    private double totalplayamount;
    private double totalwonamount;
    private void Start()
    {
        isWebGL = Receiver.isWebGL;
    }
    private void Update()
    {
        // Only the two handled msg values clear jsonMessage; any other reply stays set and is
        // parsed again each frame until the socket thread replaces it.
        if (jsonMessage != null)
        {
            Debug.Log(jsonMessage);
            GetSessionKey reply = JsonUtility.FromJson<GetSessionKey>(jsonMessage);
            if (reply.msg.Equals("user_session_key"))
            {
                SessionKey = reply.session_key;
                Debug.Log(jsonMessage);
                SendHistoryRequest();
                jsonMessage = null;
            }
            else if (reply.msg.Equals("info_details_received"))
            {
                historyDetails = JsonUtility.FromJson<Spin95TimerHistoryRoot>(jsonMessage);
                jsonMessage = null;
                CreatePrefab();
            }
        }
    }
    public void RequestHistory()
    {
        buttonClickSound.Play();
        print("Spin95_BetManager.gameCount :" + Spin95_BetManager.gameCount.ToString());
        // With gameCount zero, no connection is opened and the panel shows whatever rows are
        // already present.
        if(Spin95_BetManager.gameCount == 0)
        {
            historyPanel.SetActive(true);
            return;
        }
        socket.StartServer();
    }
    void SendHistoryRequest()
    {
        Debug.Log(Spin95_BetManager.gameCount.ToString());
        string UserName = DataHandler.Instance.GetUserDetails().user_name;
        string session_id = Globe.SessionKey;
        string session_key = SessionKey;
        string COUNT = Spin95_BetManager.gameCount.ToString();
        string GAME = "sp_97_ti";
        string msg = "info";
        // COUNT is sent as a quoted string, and GAME is the fixed "sp_97_ti".
        string sendMsg = "{\"USER_NAME\":\"" + UserName + "\",\"session_id\":\"" + session_id + "\",\"session_key\":\"" + session_key + "\",\"COUNT\":\"" + COUNT + "\",\"GAME\":\"" + GAME + "\",\"msg\":\"" + msg + "\"}";
        socket.SendMsg(sendMsg);
        Debug.Log(sendMsg);
    }
    void CreatePrefab()
    {
        ClearHistoryDetails();
        no = 0;
        // j is the last index, so rows are listed from the end of the lists backwards. For hand_id
        // [A, B, C], rows 1, 2 and 3 show C, B and A.
        int j = historyDetails.hand_id.Count-1;
        for (int i = 0; i < historyDetails.hand_id.Count; i++)
        {
            Debug.Log("before totalplayamount : " + totalplayamount);
            Debug.Log("before totalwonamount : " + totalwonamount);
            GameObject prefab = Instantiate(historyDetailsPrefab, historyParent);
            no++;
            prefab.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = no.ToString();
            prefab.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = historyDetails.hand_id[j - i];
            // total_bet and winning_money are read at the same index j - i, so each must be at
            // least as long as hand_id.
            prefab.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = historyDetails.total_bet[j - i].ToString();
            prefab.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = historyDetails.winning_money[j - i].ToString();
            // The totals keep growing across rows and are reset only by ClearHistoryDetails, and
            // only when old rows exist.
            totalplayamount += historyDetails.total_bet[j - i];
            totalwonamount += historyDetails.winning_money[j-i];
            Debug.Log("after totalplayamount : " + totalplayamount);
            Debug.Log("after totalwonamount : " + totalwonamount);
        }
        TotalPlay.text = totalplayamount.ToString();
        TotalWon.text = totalwonamount.ToString();
        historyPanel.SetActive(true);
        // ConnectionStop joins the reader thread, so this main-thread call waits until that thread
        // has exited.
        socket.ConnectionStop();
    }
    public void ClearHistoryDetails()
    {
        if (historyParent.childCount > 0)
        {
            totalplayamount = 0;
            totalwonamount = 0;
            foreach (Transform child in historyParent)
            {
                // Destroy takes effect at the end of the frame, so removing children while
                // iterating the transform does not disturb the loop.
                Destroy(child.gameObject);
            }
            no = 0;
        }
    }
}
