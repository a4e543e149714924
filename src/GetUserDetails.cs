/*
 * Plain data classes that mirror the JSON messages exchanged with the game server. JsonUtility
 * maps JSON keys to fields by exact name, so field names such as CONNECTIVITY_DEVICE or
 * sp_95_Next_draw_time must keep matching the server's keys. The login, report, coin and scan
 * classes are serialized into requests or parsed from replies. The Spin95 classes cover timer
 * bets, session, scan and ticket requests, and draw-state replies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UserClass
{
    public string msg;
    public string user_name;
    public string password;
    public string mac_add;
    public string session_key;
    public string CONNECTIVITY_DEVICE;
    /// <summary>
    /// Defaults to "UNITY", so a serialized login carries this value even when the caller never
    /// sets it.
    /// </summary>
    public string Software = "UNITY";
    public string version;
}
public class GetSessionKey
{
    public string last_data_received;
    public string session_key;
    public string msg;
    /// <summary>
    /// Held as a double here, while the Spin95 request classes send agent_id as an int.
    /// </summary>
    public double agent_id;
    public string claim_msg;
}
public class UserAddCoin
{
    public string msg;
    public double coins;
    public string session_id;
}
public class ReconnectGame
{
    public string msg;
    public string user_name;
    public string game_type;
    public string session_key;
}
public class ChangePasswordClass
{
    public string session_key;
    public string msg;
}
/// <summary>
/// Represents the lower and upper bounds of an inner number range.
/// </summary>
public class SlotHistoryData
{
    public int inner_min;
    public int inner_max;
}

[Serializable]
public class SlotResultData
{
    /// <summary>
    /// The list initializers give an empty list rather than null, so a newly constructed object can
    /// be iterated before any data fills it.
    /// </summary>
    public List<string> reel = new List<string>();
    public string msg;
    public string session_id;
    public double total_winning;
    public double winning_money;
    public bool scatter_enable;

    /// <summary>
    /// Each scatterReelN holds the symbols for one of five reels while a scatter round runs.
    /// </summary>
    public List<string> scatterReel1 = new List<string>();
    public List<string> scatterReel2 = new List<string>();
    public List<string> scatterReel3 = new List<string>();
    public List<string> scatterReel4 = new List<string>();
    public List<string> scatterReel5 = new List<string>();


    public string hand_id;
    public string winning_payline;

    public double bonus_amount;
    public double slot_bonus;
    public List<string> scatter_bonus = new List<string>();
    public List<string> winning_scatter = new List<string>();
    public List<string> scatterWinningPayline = new List<string>();
    public string paylineWiseWonAmount;
    public List<string> scatterPaylineWiseWonAmount = new List<string>();
    public double scatterTotalWinningMoney;
    public double total_money;
    /// <summary>
    /// Copied from Receiver.Software when the object is constructed, so a later change to
    /// Receiver.Software does not reach objects that already exist.
    /// </summary>
    public string soft = Receiver.Software;
}
[System.Serializable]
public class ScanDetails
{
    public string msg;
    public string session_id;
    public string ack_no;
    public string barcode_no;
    public double total_bet;
    public double winning_money;
    public double winning_no;
    public string bet;
    public string claim_msg;
    public string ticket_time;
    public string draw_time;
    public bool can_cancel;
    public double coin_update;
}
[System.Serializable]
public class CoinUpdate
{
    public string msg;
    public string session_id;
    public double coin_update;
    public double total_coin;

    public double UpdateTotalCoin;

    /// <summary>
    /// Takes the first positive value in this order: coin_update, then total_coin, then
    /// UpdateTotalCoin. For example, coin_update 0, total_coin 0 and UpdateTotalCoin 50 give 50,
    /// while coin_update 10 gives 10 whatever the others hold. Zero and negative values count as
    /// absent, so the last field is returned even when it is zero or negative.
    /// </summary>
    public double Balance
    {
        get
        {
            return coin_update > 0 ? coin_update : (total_coin > 0 ? total_coin : UpdateTotalCoin);
        }
    }
}
[System.Serializable]
public class ReportDetail
{
    public string msg;
    public string session_id;
    public double total_play;
    public double total_won;
    public int ticket_count;
}

[Serializable]
public class Spin95TimerBet
{
    public string CONNECTIVITY_DEVICE;
    public string msg;
    public string session_key;
    public double total_bet;
    /// <summary>
    /// One entry per bettable slot, with total_bet presumably their sum; the code here does not
    /// check that.
    /// </summary>
    public double[] user_bet_array;
    public string auto_claim;
}
[Serializable]
public class Spin95SessionRequest
{
    public string msg;
    public string session_key;       // client's current session key
}
[Serializable]
public class Spin95ScanRequest
{
    public string msg;
    public int agent_id;
    public string session_key;
    public string barcode_no;
}
[Serializable]
public class Spin95TicketRequest
{
    public string msg;
    public int agent_id;
    public string session_key;
    public string ack_no;
}
[Serializable]
public class Spin95CurrentTime
{
    public string msg;
    public string session_id;
    public int running_timer;
    public string sp_95_Next_draw_time;
    public string sp_95_game_id;
    /// <summary>
    /// history and slot_history arrive as string arrays and are left for the consumer to interpret.
    /// </summary>
    public string[] history;
    public string[] slot_history;
    public bool gameRunning;
}
[Serializable]
public class Spin95NextDraw
{
    public string msg;
    public string session_id;
    public string sp_95_Next_draw_time;
    public string sp_95_game_id;
    public string[] history;
    public string[] slot_history;
    public bool gameRunning;
}
