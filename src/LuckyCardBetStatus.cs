/*
 * Minimal bet status reply that carries only the message type, session and game id.
 */
using UnityEngine;

[System.Serializable]
public class LuckyCardBetStatus
{
    public string msg;
    public string session_id;
    public string game_id;
}
