/*
 * Plain [Serializable] records with public fields, so Unity's serialization can fill them by field
 * name: a spin result with history, a history-only update, a bet acknowledgement and ticket
 * details.
 */
using System;

[Serializable]
public class Spin95Result
{
  public string msg;
  public string session_id;
  public string game_id;
  public string winning_no;
  public string double_x;
  public double autowinningamount;
  public string[] history;
  public string[] slot_history;
}

[Serializable]
public class Spin95TimerHistory
{
  public string msg;
  public string session_id;
  public string[] history;
  public string[] slot_history;
}

[Serializable]
public class Spin95BetAccepted
{
  public string msg;
  public string session_key;
  public string coin_balance;
  public string coin_update;
  public string server_current_time;
  public string ack_no;
  public string barcode_no;
  
  public string Balance
  {
    // Falls back to coin_update when coin_balance is null or empty, e.g. coin_balance "" with
    // coin_update "120" gives "120".
    get { return string.IsNullOrEmpty(coin_balance) ? coin_update : coin_balance; }
  }
}

[Serializable]
public class Spin95TicketDetails
{
  public string msg;
  public string session_id;
  public string TicketId;
  public string BarCode;
  public string GameId;
  public double TotalBet;
  public string DrawTime;
  public string TicketTime;
  public string Bets;
  public string claim_msg;
  public double WinningAmount;
}
