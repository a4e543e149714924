/*
 * Timer message with the running countdown as an int, the next draw time and server clock as
 * strings, and the same history arrays as the result.
 */
using System;

[Serializable]
public class LuckyCardTimer
{
    public string msg;
    public string session_id;
    public int running_timer;
    public string lc_Next_draw_time;
    public string Server_current_date;
    public string Server_current_hr;
    public string Server_current_min;
    public string Server_current_sec;
    public string lc_game_id;
    public string[] history;
    public string[] slot_history;
}
