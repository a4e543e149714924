/*
 * History-only reply holding the two string arrays that timer and result messages also carry.
 */
using System;
using UnityEngine;

[Serializable]
public class LuckyCardHistory
{
    public string msg;
    public string session_id;
    public string[] history;
    public string[] slot_history;
}
