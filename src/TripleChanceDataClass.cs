/*
 * Serializable shapes for the draw game's JSON: a bet request with single, double and triple bet
 * lists and a total, the draw state with winnings, timer, history and per-type bet limits, and a
 * history reply made of separate lists. These types only hold fields and contain no logic.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

/// <summary>
/// The three bet entry classes have the same value and chips_value fields and differ only by type,
/// so each bet list serializes to the same object shape.
/// </summary>
[Serializable]
public class DoubleBetArray
{
    public string value;
    public int chips_value;
}
[Serializable]
public class TripleChanceRoot
{
    public string session_key;
    public string CONNECTIVITY_DEVICE;
    public List<SingleBetArray> single_bet_array;
    public List<DoubleBetArray> double_bet_array;
    public List<TripleBetArray> triple_bet_array;
    public int total_bet;
    public string msg;
    public string gameId;
    /// <summary>
    /// Boolean here is System.Boolean, the same type as bool.
    /// </summary>
    public Boolean AutoClaim;
}

[Serializable]
public class TripleBetArray
{
    public string value;
    public int chips_value;
}

[Serializable]
public class SingleBetArray
{
    public string value;
    public int chips_value;
}

[Serializable]
public class TripleStartDetails
{
    public double winning_money;
    public string session_id;
    public string winning_no;
    public string msg;
    public int running_timer;
    public List<string> winning_history;
    public List<string> history;
    public string tr_game_id;
    public string tr_Next_draw_time;
    public double total_money;
    public int mid_slot;
    public string hand_id;
    public string game_id;
    public int bonus_amount;
    public int singleBetMin;
    public int singleBetMax;
    public int doubleBetMin;
    public int doubleBetMax;
    public int TripleBetMin;
    public int TripleBetMax;
}

[Serializable]
public class TripleHistoryRoot
{
    public string session_key;
    public string msg;
    /// <summary>
    /// These are independent lists. Nothing in this class makes their lengths match.
    /// </summary>
    public List<double> winning_money;
    public List<double> total_bet;
    public List<string> hand_id;
    public List<int> winning_no;
    public List<int> slot_no;
    public string game;
}
