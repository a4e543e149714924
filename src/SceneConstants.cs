/*
 * Holds scene names as string constants, so callers share one spelling each.
 */
using UnityEngine;

public static class SceneConstants
{
    public const string LOBBY_SCENE  = "Lobby";
    public const string MAINMENU_SCENE = "MainMenu";
    public const string TRIPLE_CHANCE_TIMER = "TripleChance";
    public const string LUCK_CARD = "Lucky_Card";
    public const string SPIN_95_TIMER = "Spin_95_Timer";
}
