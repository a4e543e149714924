/*
 * Server result for a round with the winning number, history lists, and the won and updated coin
 * amounts as doubles. The public fields of this [Serializable] class map to JSON keys of the same
 * name.
 */
using UnityEngine;
using System;

[Serializable]
public class LuckyCardResult
{
    public string msg;
    public string session_id;
    public string winning_no;
    public string double_x;
    public string game_id;
    public string[] history;
    public string[] slot_history;
    public double autowinningamount;
    public double winning_money;
    public double coin_update;
}
