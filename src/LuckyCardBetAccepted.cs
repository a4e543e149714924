/*
 * Acceptance reply with acknowledgement and barcode numbers; here coin_update arrives as a string.
 */
using UnityEngine;
using System;

[Serializable]
public class LuckyCardBetAccepted
{
    public string msg;
    public string ack_no;
    public string game_id;
    public string barcode_no;
    public string coin_update;
}
