/*
 * Shared client state: the server connections, the session, the user, the current rounds of the
 * three games, the ticket scanned or printed last and the info page lists. Everything is a plain
 * static field that the controllers read and write on the main thread.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

public static class Globe
{
    // ---- Settings ----
    public static string SocketIp = "127.0.0.1";                                 // game server (TCP 20019, history 24000)
    public static string versionCheckUrl = "http://127.0.0.1:20080/version.json";
    // The connectivity device the Receiver was set up with (its Inspector value), so every message names the same one.
    public static string Device_Type { get { return Receiver.connectDevice ?? "unity_mobile"; } }
    // The build's version: the same one ApkInstaller compares with the version file and the lobby shows.
    public static string Version { get { return Application.version; } }

    // ---- Connection ----
    public static TcpClient socketConnection;
    public static NativeWebSocket.WebSocket webSocket;
    public static string jsonMessage;      // the message Receiver handles this frame (null when handled)
    public static string ServerMessage;    // the last message received

    // ---- Session and user ----
    public static string SessionKey = "";
    public static double Agent_ID;
    public static string userName = "";
    public static double userCoins;

    // ---- Server clock ----
    public static string Server_Date = "";
    public static double Serv_Hr;
    public static double Serv_Min;
    public static double Serv_Sec;

    // ---- Round flags ----
    public static string HandID = "";
    public static bool TimerUpdate;
    public static bool TimerUpdateStatus;
    public static bool Result_Checker;
    public static bool Result_Status;

    // ---- Last ticket (bet accepted, scanned, reprinted) ----
    public static string Draw_Id;
    public static string Barcode;
    public static string Scan_BarCode = "";
    public static string SD_ack_no = "";
    public static string SD_barcode_no = "";
    public static string SD_bet = "";
    public static double SD_total_bet;
    public static double SD_winning_amt;
    public static string Claim_Msg = "";

    // ---- Report dates (yyyy-MM-dd) ----
    public static string Start_date = "";
    public static string End_date = "";

    // ---- Triple Chance ----
    public static int Triple_running_timer;
    public static string Triple_Draw_Time = "";
    public static string TripleGameID = "";
    public static bool Triple_Print_Check = true;
    public static bool Triple_Auto_Claim;
    public static string Triple_TicketTime_Print = "";
    public static string Triple_DrawTime_print = "";

    // ---- Spin 95 ----
    public static int Spin95_running_timer;
    public static string Spin95GameID = "";
    public static string Spin95_Draw_Time = "";
    public static int[] Spin95_Timer_History = new int[0];
    public static int[] Spin95_Timer_DoubleX = new int[0];
    public static int SPIN95_TIMER_RESULT;
    public static int Spin95_Doublex;
    public static double Spin95AutoWinAmnt;
    public static bool Spin95_Print_Check = true;
    public static bool Spin95_Auto_Claim;
    public static string Spin95_TicketTime_Print = "";
    public static string Spin95_DrawTime_print = "";
    public static List<string> Spin95BetPrint = new List<string>();

    // ---- Lucky Card ----
    public static bool Lucky_Print_Check = true;
    public static bool Lucky_Auto_Claim;
    public static string Lucky_TicketTime_Print = "";
    public static string Lucky_DrawTime_print = "";
    public static List<string> LuckyBetPrint = new List<string>();

    // ---- Info page ----
    public static List<string> Info_TicketId = new List<string>();
    public static List<string> Info_GameId = new List<string>();
    public static List<string> Info_Play = new List<string>();
    public static List<string> Info_Won = new List<string>();
    public static List<string> Info_Cliam = new List<string>();
    public static List<string> Info_Result = new List<string>();
    public static List<string> Info_DrawTime = new List<string>();
    public static List<string> Info_TicketTime = new List<string>();
    public static List<string> History_win_Array = new List<string>();
    public static List<string> History_Slot_Array = new List<string>();
    public static List<string> History_Drawtime_Array = new List<string>();
    public static bool infoPageClickAllow = true;
    public static string Last_Clicked_Info = "";
}
