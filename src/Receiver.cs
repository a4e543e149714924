/*
 * Turns each raw server message into one named EventDispatcher event, or into an update of shared
 * static state such as the session key, agent id, coin total and Triple game id and draw time.
 * Start copies inspector settings into static fields, and Update then polls Globe.jsonMessage once
 * per frame. Update reads the msg routing key and runs through a long list of exact-match checks,
 * where the first match that returns ends the frame's work. Handled branches set Globe.jsonMessage
 * back to null so a message is acted on once. Some message names are shared by several games, and
 * for those SocketController.ActiveGame picks the event, either through ByGame or through inline
 * checks.
 */
using System;
using System.Globalization;
using UnityEngine;
using Newtonsoft.Json.Linq;
using TMPro;

/// <summary>
/// Start and Update only run while this component sits on an active GameObject. It keeps no queue
/// of its own: Update sees only the string that Globe.jsonMessage holds when it runs.
/// </summary>
public class Receiver : MonoBehaviour
{
    /// <summary>
    /// Inspector value that Start copies into the static connectDevice, so other classes read the
    /// device label through the static once Start has run.
    /// </summary>
    public string _connecDevice = "unity_mobile";
    [Header("LGTimerEvents")]
    public static bool isLoginSuccess;
    [Header("LBTimerEvents")]
    [Header("Roulette Timer")]
    [Header("Lucky Brown Normal")]
    [Space(5)]
    [Header("Triple Chance")]
    [Space(5)]
    [Header("Sorath Timer")]
    [Space(5)]
    [Header("Slot Game")]
    [Space(5)]
    [Header("Andar Bahar Timer Game")]

    public static string connectDevice;
    /// <summary>
    /// Filled from Globe.Version in Start, so it is unset before that.
    /// </summary>
    public static string Version;
    public string _soft;
    /// <summary>
    /// The "UNITY" initializer only holds until Start, which overwrites Software with the inspector
    /// field _soft.
    /// </summary>
    public static string Software = "UNITY";
    public static bool isWebGL;
    public bool _isWebGL;
    /// <summary>
    /// Copied from the inspector field _isWindow in Start.
    /// </summary>
    public static bool isWindow;
    public bool _isWindow;
    /// <summary>
    /// Becomes true after the first credited coin message. While it is false, the next credit
    /// replaces Coin instead of adding to it, so whatever Coin held before is discarded.
    /// </summary>
    public static bool UserAddCoinMsg;
    /// <summary>
    /// Running coin total built from add_user_coins and Admin_Coin_Add messages whose session id
    /// matches Globe.SessionKey.
    /// </summary>
    public static double Coin;
    /// <summary>
    /// Set to true when slot_result arrives. Nothing in this class sets it back to false.
    /// </summary>
    public static bool SlotResult;
    [SerializeField]
    TextMeshProUGUI message;

    /// <summary>Picks server payload string by <see cref="SocketController.ActiveGame"/>.</summary>
    static string ByGame(string luckyCard, string tripleChance, string spin95)
    {
        // Compared with ==, so a null ActiveGame or any game other than the two named ones falls
        // through to the Lucky Card variant. For example, with ActiveGame "SorathTimer",
        // ByGame("LC_REPORT", "TR_REPORT", "SPIN95_REPORT") returns "LC_REPORT".
        string ag = SocketController.ActiveGame;
        if (ag == "TripleChance")
            return tripleChance;
        if (ag == "Spin_95_Timer")
            return spin95;
        return luckyCard;
    }

    void Start()
    {
        // -1 is Unity's SleepTimeout.NeverSleep value, which keeps the device screen from dimming
        // or sleeping while the game waits for server messages.
        Screen.sleepTimeout = -1;
        // Copies the inspector values into statics so other classes can read them without a
        // reference to this component. These statics hold their inspector values only after this
        // Start has run.
        connectDevice = _connecDevice;
        Version = Globe.Version;
        Software = _soft;
        isWindow = _isWindow;
    }

    void Update()
    {
        // Globe.jsonMessage works as a single-slot inbox that other code fills. Null means nothing
        // is waiting. Each branch below that clears it stops the same message from being
        // dispatched again on the next frame.
        if (Globe.jsonMessage == null)
            return;

        // JsonUtility fills only the GetSessionKey fields that appear in the JSON. This first
        // parse is used to read msg and the few fields this class uses directly, such as
        // session_key, agent_id and claim_msg. Most branches pass the raw string on unchanged, and
        // listeners parse it into their own types.
        var JsonData = JsonUtility.FromJson<GetSessionKey>(Globe.jsonMessage);
        // This login chain has no return. After it, control goes on into the checks below, and
        // none of them match these login names because they compare the same JsonData.msg.
        if (JsonData.msg.Equals("user_session_key"))
        {
            // Stores the key that later add_user_coins and Admin_Coin_Add messages are compared
            // against before any coins are credited.
            Globe.SessionKey = JsonData.session_key;
        }
        else if (JsonData.msg.Equals("user_login_accepted"))
        {
            // Agent_ID is stored before the dispatches, so listeners of USER_DATA and
            // AUTH_LOGIN_SUCCESS can already read it.
            Globe.Agent_ID = JsonData.agent_id;
            // USER_DATA carries the full login JSON. The AUTH_LOGIN_SUCCESS that follows has no
            // payload, so listeners that need user details must take them from the first event.
            EventDispatcher.Instance.Dispatch("USER_DATA", Globe.jsonMessage);
            EventDispatcher.Instance.Dispatch("AUTH_LOGIN_SUCCESS");
            Globe.jsonMessage = null;
        }
        else if (JsonData.msg.Equals("user_already_logged_in") ||
                 JsonData.msg.Equals("user_not_exist") || JsonData.msg.Equals("incorrrect_password"))
        {
            // The three failure reasons share one event. The msg string itself is passed as the
            // payload so listeners can tell them apart.
            EventDispatcher.Instance.Dispatch("AUTH_LOGIN_FAILED", JsonData.msg);
            Globe.jsonMessage = null;
        }
        else if (JsonData.msg.Equals("version_wrong"))
        {
            EventDispatcher.Instance.Dispatch("AUTH_VERSION_WRONG");
            Globe.jsonMessage = null;
        }



        // Coins are credited only when the message's session_id equals the stored session key.
        // Messages for any other session are consumed with no effect on Coin.
        if (JsonData.msg.Equals("add_user_coins"))
        {
            var UserCoin = JsonUtility.FromJson<UserAddCoin>(Globe.jsonMessage);
            Debug.Log("Globe.SessionKey ----> " + Globe.SessionKey);
            Debug.Log("UserCoin.session_key ----> " + UserCoin.session_id);
            if (UserCoin.session_id == Globe.SessionKey)
            {
                // Example: with UserAddCoinMsg false and coins 50, Coin becomes 0 + 50 = 50 and
                // the flag turns true. A later message with 20 then gives 50 + 20 = 70. If other
                // code sets the flag back to false, the next credit starts again from zero.
                Coin = (UserAddCoinMsg ? Coin : 0) + UserCoin.coins;
                UserAddCoinMsg = true;
            }
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Admin_Coin_Add"))
        {
            try
            {
                // Parsed with Newtonsoft's JObject rather than JsonUtility, so coin_update can be
                // read whether it arrives as a JSON number or as a numeric string.
                JObject o = JObject.Parse(Globe.jsonMessage);
                JToken coinToken = o["coin_update"];
                double coinAmt;
                // string.Equals takes null, so a missing session_id just fails the match. The coin
                // value is turned into invariant text and parsed again. A number 12.5 and a string
                // "12.5" both give 12.5, while true becomes "True", fails TryParse and leaves Coin
                // unchanged. If coin_update is an object or array, the JValue cast throws, and the
                // catch below logs it.
                if (string.Equals((string)o["session_id"], Globe.SessionKey)
                    && coinToken != null
                    && coinToken.Type != JTokenType.Null
                    && double.TryParse(
                        Convert.ToString(((JValue)coinToken).Value, CultureInfo.InvariantCulture),
                        NumberStyles.Float,
                        CultureInfo.InvariantCulture,
                        out coinAmt))
                {
                    // Uses the same accumulate rule as add_user_coins, so both message kinds feed
                    // one shared total.
                    Coin = (UserAddCoinMsg ? Coin : 0) + coinAmt;
                    UserAddCoinMsg = true;
                    Debug.Log("Admin_Coin_Add: +" + coinAmt);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Admin_Coin_Add parse: " + e.Message);
            }
            // The message is cleared whether or not the credit applied, so a malformed message is
            // dropped instead of being parsed again every frame.
            Globe.jsonMessage = null;
            return;
        }

        // Both outcomes share one event carrying the full JSON, and listeners read msg to see
        // which one happened.
        if (JsonData.msg.Equals("old_password_wrong") || JsonData.msg.Equals("password_update_success"))
        {
            EventDispatcher.Instance.Dispatch("AUTH_PASSWORD_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }



        // BET_ACCEPTED uses one name for every game, so the event is chosen from
        // SocketController.ActiveGame.
        if (JsonData.msg.Equals("BET_ACCEPTED"))
        {
            Debug.Log("SocketController.ActiveGame " + SocketController.ActiveGame + "JsonData.msg" + JsonData.msg);
            if (SocketController.ActiveGame == "Lucky_Blue_Apk")
            {
                EventDispatcher.Instance.Dispatch("LB_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "SpinTimer")
            {
                EventDispatcher.Instance.Dispatch("SPIN_TIMER_BET_STATUS", Globe.jsonMessage);
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "SpinNormal")
            {
                EventDispatcher.Instance.Dispatch("SPIN_NORMAL_BET_STATUS", Globe.jsonMessage);
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "Spin_95_Timer")
            {
                EventDispatcher.Instance.Dispatch("SPIN95_BET_ACCEPTED", Globe.jsonMessage);
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "Lucky_Green_Apk")
            {
                EventDispatcher.Instance.Dispatch("LG_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            // This starts a second chain with a plain if, so it is tested even after the first
            // chain matched. No game name appears in both chains, so a listed game still triggers
            // only its own branch.
            if (SocketController.ActiveGame == "Lucky_Blue_Prime")
            {
                EventDispatcher.Instance.Dispatch("LB_PRIME_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "Lucky_Green_Prime")
            {
                EventDispatcher.Instance.Dispatch("LG_PRIME_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "RouletteTimer")
            {
                EventDispatcher.Instance.Dispatch("ROULETTE_TIMER_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "Andar_Bahar_Timer")
            {
                EventDispatcher.Instance.Dispatch("ANDAR_BAHAR_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "TripleChance")
            {
                // TripleChance gets two events in this order: one carrying the accept JSON and one
                // without a payload.
                EventDispatcher.Instance.Dispatch("TR_BET_ACCEPTED_DATA", Globe.jsonMessage);
                EventDispatcher.Instance.Dispatch("TRIPLE_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "sicboTimer")
            {
                EventDispatcher.Instance.Dispatch("SICBO_TIMER_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "SorathTimer")
            {
                EventDispatcher.Instance.Dispatch("SORATH_TIMER_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "VipSorathTimer")
            {
                EventDispatcher.Instance.Dispatch("VIP_SORATH_TIMER_BET_ACCEPTED");
                Globe.jsonMessage = null;
            }
            else if (SocketController.ActiveGame == "Lucky_Card")
            {
                EventDispatcher.Instance.Dispatch("LC_BET_ACCEPTED", Globe.jsonMessage);
                Globe.jsonMessage = null;
            }

            // Clears the message even when ActiveGame matched none of the names, so an acceptance
            // for an unlisted game dispatches nothing.
            Globe.jsonMessage = null;
            return;
        }

        // Only Lucky_Card, TripleChance and Spin_95_Timer have rejection events. For any other
        // ActiveGame the message is cleared and nothing is dispatched.
        if (JsonData.msg.Equals("BET_REJECTED"))
        {
            if (SocketController.ActiveGame == "Lucky_Card")
                EventDispatcher.Instance.Dispatch("LC_BET_REJECTED", Globe.jsonMessage);
            else if (SocketController.ActiveGame == "TripleChance")
                EventDispatcher.Instance.Dispatch("TR_BET_REJECTED", Globe.jsonMessage);
            else if (SocketController.ActiveGame == "Spin_95_Timer")
                EventDispatcher.Instance.Dispatch("SPIN95_BET_REJECTED", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // Routed by ActiveGame the same way as BET_REJECTED, with the same three games and the
        // same silent drop for the rest.
        if (JsonData.msg.Equals("BET_TIME_REACHED"))
        {
            if (SocketController.ActiveGame == "Lucky_Card")
                EventDispatcher.Instance.Dispatch("LC_BET_TIME_REACHED", Globe.jsonMessage);
            else if (SocketController.ActiveGame == "TripleChance")
                EventDispatcher.Instance.Dispatch("TR_BET_TIME_REACHED", Globe.jsonMessage);
            else if (SocketController.ActiveGame == "Spin_95_Timer")
                EventDispatcher.Instance.Dispatch("SPIN95_BET_TIME_REACHED", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }


        // ==============================================================================================================================================
        // For sicbo normal

        if (JsonData.msg.Equals("sicbo_normal_result"))
        {
            Debug.Log("Globe.jsonMessage : " + Globe.jsonMessage);
            EventDispatcher.Instance.Dispatch("SICBO_NORMAL_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("sicbo_normal_history"))
        {
            EventDispatcher.Instance.Dispatch("SICBO_NORMAL_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // ==============================================================================================================================================
        // For sicbo timer

        if (JsonData.msg.Equals("sicbo_timer_result"))
        {
            // Logs the raw payload before dispatch, so the server JSON shows in the log even if a
            // listener fails to parse it.
            Debug.Log("SICBO TIMER RESULT JSON = " + Globe.jsonMessage);
            EventDispatcher.Instance.Dispatch("SICBO_TIMER_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // Equals is ordinal and case-sensitive, so this check matches only the exact spelling with
        // a capital S.
        if (JsonData.msg.Equals("Sicbo_current_time"))
        {
            Debug.Log("SICBO CURRENT TIME ABC");
            EventDispatcher.Instance.Dispatch("SICBO_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("sicbo_timer_history"))
        {
            EventDispatcher.Instance.Dispatch("SICBO_TIMER_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("sicbo_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("SICBO_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        //==============================================================================================================================
        // For Roulette Timer

        if (JsonData.msg.Equals("LG_roulette_current_time"))
        {
            EventDispatcher.Instance.Dispatch("LG_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // A reconnect response raises the same event as a normal time sync, so listeners cannot
        // tell the two apart by the event name.
        if (JsonData.msg.Equals("Reconnect_response_lucky_green_timer"))
        {
            EventDispatcher.Instance.Dispatch("LG_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("LG_roulette_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("LG_12TH_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("LG_roulette_timer_result"))
        {
            EventDispatcher.Instance.Dispatch("LG_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        // The Pr_ names map to their own LG_PRIME events, separate from the plain LG events above,
        // even though the payloads go through in the same way.
        if (JsonData.msg.Equals("Pr_LG_roulette_current_time"))
        {
            EventDispatcher.Instance.Dispatch("LG_PRIME_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Pr_LG_roulette_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("LG_PRIME_12TH_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Pr_LG_roulette_timer_result"))
        {
            EventDispatcher.Instance.Dispatch("LG_PRIME_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        //==================================TRIPLE==========================================
        if (JsonData.msg.Equals("triple_current_time"))
        {
            EventDispatcher.Instance.Dispatch("TRIPLE_CHANCE_CURRENT_TIME", Globe.jsonMessage);
            Debug.Log("Receiver -->" + Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        // Dispatches an event with the payload and then a payload-free one, in that order.
        if (JsonData.msg.Equals("triple_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("TR_TIMER_UPDATE", Globe.jsonMessage);
            EventDispatcher.Instance.Dispatch("TRIPLE_CHANCE_12TH_TIMER_UPDATE");
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("TripleScanDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("TR_SCAN_DETAILS_FETCH", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("TripleBetDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("TR_FETCHED_BET_DETAILS", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("RePrintTripleBetDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("TR_REPRINT_DETAILS", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("TripleGameDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("TR_INFO_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("TripleChanceResult"))
        {
            EventDispatcher.Instance.Dispatch("TR_INFO_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("SuccessfullyUpdatedTripleAllClaim"))
        {
            EventDispatcher.Instance.Dispatch("TR_ALL_CLAIM_SUCCESS", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("AlreadyUpdatedTripleAllClaim"))
        {
            EventDispatcher.Instance.Dispatch("TR_ALL_CLAIM_ALREADY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("triple_timer_result"))
        {
            EventDispatcher.Instance.Dispatch("TRIPLE_CHANCE_RESULT",Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // No event is raised here. The handler only updates Globe.TripleGameID and
        // Globe.Triple_Draw_Time, and each one only when its field is non-empty, so a partial
        // message keeps the other stored value.
        if (JsonData.msg.Equals("tr_next_draw_time"))
        {
            try
            {
                // Deserialized with Newtonsoft into TripleStartDetails. A parse exception is
                // caught and logged, and the message is still cleared below.
                var td = Newtonsoft.Json.JsonConvert.DeserializeObject<TripleStartDetails>(Globe.jsonMessage);
                if (td != null && !string.IsNullOrEmpty(td.tr_game_id))
                    Globe.TripleGameID = td.tr_game_id;
                if (td != null && !string.IsNullOrEmpty(td.tr_Next_draw_time))
                    Globe.Triple_Draw_Time = td.tr_Next_draw_time;
            }
            catch (Exception e)
            {
                Debug.LogWarning("tr_next_draw_time parse: " + e.Message);
            }
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("spin_95_current_time"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_TIMER_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("spin_95_next_draw_time"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_TIMER_NEXT_DRAW_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("spin_95_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("spin_95_result"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_TIMER_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("spin_95_timer_history"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_TIMER_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Spin95ScanDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_SCAN_DETAILS_FETCH", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Spin95BetDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_FETCHED_BET_DETAILS", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("RePrintSpin95BetDetails"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_REPRINT_DETAILS", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Spin95AllClaim"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_ALL_CLAIM_SUCCESS", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Spin95GameDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_INFO_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // Catch-all for Spin95-prefixed names containing "Result" that none of the exact matches
        // above took. For example, a msg of Spin95Result while Spin_95_Timer is active becomes
        // SPIN95_INFO_RESULT. When any other game is active, such messages fall through to the
        // checks below.
        if (SocketController.ActiveGame == "Spin_95_Timer" &&
            JsonData.msg.StartsWith("Spin95") &&
            JsonData.msg.Contains("Result"))
        {
            EventDispatcher.Instance.Dispatch("SPIN95_INFO_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // ==============================================================================================================================================
        // For lucky card

        if (JsonData.msg.Equals("lucky_card_current_time"))
        {
            EventDispatcher.Instance.Dispatch("LC_TIMER_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("lc_next_draw_time"))
        {
            EventDispatcher.Instance.Dispatch("LC_TIMER_NEXT_DRAW_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("lucky_card_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("LC_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("lucky_card_result"))
        {
            EventDispatcher.Instance.Dispatch("LC_TIMER_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("lucky_card_timer_history"))
        {
            EventDispatcher.Instance.Dispatch("LC_TIMER_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("LuckyBetDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("LC_FETCHED_BET_DETAILS", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("LuckyGameDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("LC_INFO_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("LuckyResult"))
        {
            EventDispatcher.Instance.Dispatch("LC_INFO_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("LuckyScanDetailsFetch"))
        {
            EventDispatcher.Instance.Dispatch("LC_SCAN_DETAILS_FETCH", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // Claim replies from the three ticket games meet here. Under Spin_95_Timer, any name
        // ending in _claim_detail is also accepted. The outcome comes from claim_msg and the event
        // name from ByGame, so Already_claimed under TripleChance becomes TR_ALREADY_CLAIMED.
        if (JsonData.msg.Equals("lc_claim_detail") || JsonData.msg.Equals("tr_claim_detail") ||
            JsonData.msg.Equals("claim_detail") ||
            (SocketController.ActiveGame == "Spin_95_Timer" && JsonData.msg.EndsWith("_claim_detail")))
        {
            // A claim_msg that matches no case dispatches nothing, but the message is still
            // cleared after the switch.
            switch (JsonData.claim_msg)
            {
                case "Successfully_Claim":
                // no_winning goes through the same success event as a real claim, so listeners
                // must check the payload to tell them apart.
                case "no_winning":
                    EventDispatcher.Instance.Dispatch(ByGame("LC_CLAIM_SUCCESS", "TR_CLAIM_SUCCESS", "SPIN95_CLAIM_SUCCESS"), Globe.jsonMessage);
                    break;
                case "Already_claimed":
                    EventDispatcher.Instance.Dispatch(ByGame("LC_ALREADY_CLAIMED", "TR_ALREADY_CLAIMED", "SPIN95_ALREADY_CLAIMED"), Globe.jsonMessage);
                    break;
                case "Claimed_Time_Not_Come":
                    EventDispatcher.Instance.Dispatch(ByGame("LC_CLAIM_TIME_NOT_COME", "TR_CLAIM_TIME_NOT_COME", "SPIN95_CLAIM_TIME_NOT_COME"), Globe.jsonMessage);
                    break;
                case "Ticket_Was_Cancelled":
                    EventDispatcher.Instance.Dispatch(ByGame("LC_TICKET_CANCELLED", "TR_TICKET_CANCELLED", "SPIN95_TICKET_CANCELLED"), Globe.jsonMessage);
                    break;
                // Both of these spellings lead to the barcode-mismatch event.
                case "Invaild-Data":
                case "barcode_mismatch":
                    EventDispatcher.Instance.Dispatch(ByGame("LC_BARCODE_MISMATCH", "TR_BARCODE_MISMATCH", "SPIN95_BARCODE_MISMATCH"), Globe.jsonMessage);
                    break;
            }

            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("SuccessfullyUpdatedLuckyAllClaim"))
        {
            EventDispatcher.Instance.Dispatch("LC_ALL_CLAIM_SUCCESS", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("AlreadyUpdatedLuckyAllClaim"))
        {
            EventDispatcher.Instance.Dispatch("LC_ALL_CLAIM_ALREADY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }


        // This shared name carries no game tag, so ByGame picks the event from ActiveGame. Any
        // game other than TripleChance or Spin_95_Timer gets the LC_ variant.
        if (JsonData.msg.Equals("AutoClaimUpdateCoins"))
        {
            EventDispatcher.Instance.Dispatch(ByGame("LC_AUTO_CLAIM_COINS", "TR_AUTO_CLAIM_COINS", "SPIN95_AUTO_CLAIM_COINS"), Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // Same ByGame routing as above; the payload is passed on unchanged for the listener to
        // show.
        if (JsonData.msg.Equals("TicketIdWrong"))
        {
            EventDispatcher.Instance.Dispatch(ByGame("LC_TICKET_ID_WRONG", "TR_TICKET_ID_WRONG", "SPIN95_TICKET_ID_WRONG"), Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("game_time_over"))
        {
            EventDispatcher.Instance.Dispatch(ByGame("LC_GAME_TIME_OVER", "TR_GAME_TIME_OVER", "SPIN95_GAME_TIME_OVER"), Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("already_cancelled"))
        {
            EventDispatcher.Instance.Dispatch(ByGame("LC_ALREADY_CANCELLED", "TR_ALREADY_CANCELLED", "SPIN95_ALREADY_CANCELLED"), Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("bet_cancelled"))
        {
            EventDispatcher.Instance.Dispatch(ByGame("LC_BET_CANCELLED", "TR_BET_CANCELLED", "SPIN95_BET_CANCELLED"), Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // Only the Lucky Card reprint goes through this exact name. The Triple and Spin95 reprints
        // have their own names further up.
        if (JsonData.msg.Equals("RePrintLuckyBetDetails"))
        {
            EventDispatcher.Instance.Dispatch("LC_REPRINT_DETAILS", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        // Report is shared and routed by ByGame, while Agent_report below does not depend on the
        // game and always goes to one event.
        if (JsonData.msg.Equals("Report"))
        {
            EventDispatcher.Instance.Dispatch(ByGame("LC_REPORT", "TR_REPORT", "SPIN95_REPORT"), Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("Agent_report"))
        {
            EventDispatcher.Instance.Dispatch("AGENT_REPORT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        // ==============================================================================================================================================
        // For Roulette Timer

        if (JsonData.msg.Equals("LB_roulette_current_time"))
        {
            EventDispatcher.Instance.Dispatch("LB_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // Like the Lucky Green reconnect above, this reuses the current-time event of its game.
        if (JsonData.msg.Equals("Reconnect_response_lucky_blue_timer"))
        {
            EventDispatcher.Instance.Dispatch("LB_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("LB_roulette_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("LB_12TH_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("LB_roulette_timer_result"))
        {
            EventDispatcher.Instance.Dispatch("LB_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // ==============================================================================================================================================
        // For spin wheel

        if (JsonData.msg.Equals("spin_wheel_current_time"))
        {
            // The spin_wheel names are shared by SpinNormal and the timer spin game. Any other
            // ActiveGame, including null, gets the timer event.
            if (SocketController.ActiveGame == "SpinNormal")
            {
                EventDispatcher.Instance.Dispatch("SPIN_NORMAL_CURRENT_TIME", Globe.jsonMessage);
            }
            else
            {
                EventDispatcher.Instance.Dispatch("SPIN_TIMER_CURRENT_TIME", Globe.jsonMessage);

            }
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("spin_97_timer_update"))
        {
            if (SocketController.ActiveGame == "SpinNormal")
            {
                EventDispatcher.Instance.Dispatch("SPIN_NORMAL_UPDATE", Globe.jsonMessage);
            }
            else
            {
                EventDispatcher.Instance.Dispatch("SPIN_TIMER_UPDATE", Globe.jsonMessage);
            }
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("spin_timer_history"))
        {
            if (SocketController.ActiveGame == "SpinNormal")
            {
                EventDispatcher.Instance.Dispatch("SPIN_NORMAL_HISTORY", Globe.jsonMessage);
            }
            else
            {
                EventDispatcher.Instance.Dispatch("SPIN_TIMER_HISTORY", Globe.jsonMessage);

            }
            Globe.jsonMessage = null;
            return;
        }

        // Unlike the spin messages around it, this one is not split by ActiveGame and raises the
        // timer event in every case.
        if (JsonData.msg.Equals("spin_Timer_wheel_running_time"))
        {
            EventDispatcher.Instance.Dispatch("SPIN_TIMER_WHEEL_RUNNING_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Spin_timer_win_no"))
        {
            if (SocketController.ActiveGame == "SpinNormal")
            {
                EventDispatcher.Instance.Dispatch("SPIN_NORMAL_WIN_NO", Globe.jsonMessage);
            }
            else
            {
                EventDispatcher.Instance.Dispatch("SPIN_TIMER_WIN_NO", Globe.jsonMessage);
            }
            Globe.jsonMessage = null;
            return;
        }

        // ==============================================================================================================================================
        // For 12th Timer
        if (JsonData.msg.Equals("Pr_LB_roulette_current_time"))
        {
            EventDispatcher.Instance.Dispatch("LB_PRIME_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Pr_LB_roulette_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("LB_PRIME_12TH_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("Pr_LB_roulette_timer_result"))
        {
            EventDispatcher.Instance.Dispatch("LB_PRIME_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        // ==============================================================================================================================================
        // For Roulette Timer

        if (JsonData.msg.Equals("roulette_current_time"))
        {
            EventDispatcher.Instance.Dispatch("ROULETTE_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("roulette_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("ROULETTE_12TH_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("roulette_timer_result"))
        {
            EventDispatcher.Instance.Dispatch("ROULETTE_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // ==============================================================================================================================================
        // For Lucky Brown Normal

        if (JsonData.msg.Equals("lbr_rou_normal_history"))
        {
            EventDispatcher.Instance.Dispatch("LUCKY_BROWN_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("lbr_roulette_normal_result"))
        {
            EventDispatcher.Instance.Dispatch("LUCKY_BROWN_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("nor_sorat_current_time"))
        {
            EventDispatcher.Instance.Dispatch("SORATH_TIMER_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("nor_sorat_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("SORATH_TIMER_12TH_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("nor_sorat_timer_result"))
        {
            EventDispatcher.Instance.Dispatch("SORATH_TIMER_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("sorat_current_time"))
        {
            EventDispatcher.Instance.Dispatch("VIP_SORATH_TIMER_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("sorat_timer_update"))
        {
            EventDispatcher.Instance.Dispatch("VIP_SORATH_TIMER_12TH_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("sorat_timer_result"))
        {
            EventDispatcher.Instance.Dispatch("VIP_SORATH_TIMER_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("slot_result"))
        {
            // The static flag is raised before the dispatch, so listeners and any code polling
            // SlotResult both see the result at the same point.
            SlotResult = true;
            EventDispatcher.Instance.Dispatch("SLOT_GAME_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }
        if (JsonData.msg.Equals("slot_normal_history"))
        {
            EventDispatcher.Instance.Dispatch("SLOT_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // ab_current_time and AB_current_time differ only in case. Because Equals is
        // case-sensitive they are two different messages: this one maps to the current-time event
        // and the uppercase one to the timer update.
        if (JsonData.msg.Equals("ab_current_time"))
        {
            EventDispatcher.Instance.Dispatch("ANDAR_BAHAR_CURRENT_TIME", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("AB_current_time"))
        {
            EventDispatcher.Instance.Dispatch("ANDAR_BAHAR_12TH_TIMER_UPDATE", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("AB_timer_result"))
        {
            EventDispatcher.Instance.Dispatch("ANDAR_BAHAR_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }


        if (JsonData.msg.Equals("AB_timer_joker_card"))
        {
            EventDispatcher.Instance.Dispatch("ANDAR_BAHAR_JOKER", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("AB_timer_history"))
        {
            EventDispatcher.Instance.Dispatch("ANDAR_BAHAR_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        // The normal (non-timer) Andar Bahar result and history use their own NORMAL_ events,
        // separate from the timer game's events above.
        if (JsonData.msg.Equals("ab_normal_result"))
        {
            EventDispatcher.Instance.Dispatch("NORMAL_ANDAR_BAHAR_RESULT", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }

        if (JsonData.msg.Equals("AB_normal_history"))
        {
            EventDispatcher.Instance.Dispatch("NORMAL_ANDAR_BAHAR_HISTORY", Globe.jsonMessage);
            Globe.jsonMessage = null;
            return;
        }


    }
}
