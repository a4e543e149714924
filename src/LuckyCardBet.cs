/*
 * Outgoing bet payload with the session, the per-slot bet array, the total, and suit and face
 * amounts, plus the device and auto-claim fields.
 */
using UnityEngine;
using System;

[Serializable]
public class LuckyCardBet
{
    public string session_key;
    public double[] user_bet_array;
    public double total_bet;
    public string CONNECTIVITY_DEVICE;
    public bool AutoClaim;
    public string gameId;

    public double Heart;
    public double Spade;
    public double Diamond;
    public double Club;
    public double Jack;
    public double Queen;
    public double King;

    /// <summary>
    /// These defaults mean every new bet already carries its message type and a 13-entry print
    /// array.
    /// </summary>
    public string msg = "lucky_card_timer_bet";
    public int[] user_bet_Print = new int[13];
}
