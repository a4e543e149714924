/*
 * Holds every event key the client's games and screens use, as one static class of string
 * constants grouped by game. Anything that matches keys sees only the string value, never the
 * field name, and every value here is distinct, so no two fields reach the same listeners. Most
 * values equal their field names; the exceptions are the ABN reset, winning-update and hand-id
 * keys, and LROULETTE_TIMER_HAND_ID_EVENT. Timed games come in families that reuse suffixes such
 * as CURRENT_TIME, 12TH_TIMER_UPDATE, RESULT and BET_ACCEPTED under a different prefix per game.
 */
using UnityEngine;

/// <summary>
/// Static and made only of const fields, so it holds no state and needs no set-up. Each use is
/// replaced by its literal at compile time, and any field can serve as a case label in a switch.
/// Renaming a field only changes source references, but editing a value changes the text that
/// raisers and listeners must agree on.
/// </summary>
public static class EventsConstants
{
    //  EVENTS RELATED TO AUTH
    public const string AUTH_LOGIN_SUCCESS = "AUTH_LOGIN_SUCCESS";
    /// <summary>
    /// The AUTH keys carry no game prefix. AUTH_PASSWORD_UPDATE and AUTH_VERSION_WRONG are keys
    /// separate from AUTH_LOGIN_FAILED, so a listener registered for the failure key alone is not
    /// reached by them.
    /// </summary>
    public const string AUTH_LOGIN_FAILED = "AUTH_LOGIN_FAILED";
    public const string AUTH_PASSWORD_UPDATE = "AUTH_PASSWORD_UPDATE";
    public const string AUTH_VERSION_WRONG = "AUTH_VERSION_WRONG";

    //  EVENTS RELATED TO LOTUS GAME
    public const string LG_CURRENT_TIME = "LG_CURRENT_TIME";                        // CURRENT TIME
    /// <summary>
    /// The LG suffixes CURRENT_TIME, 12TH_TIMER_UPDATE and RESULT recur unchanged under the LB_,
    /// LG_PRIME_, LB_PRIME_, ROULETTE_, TRIPLE_CHANCE_, SORATH_TIMER_ and ANDAR_BAHAR_ prefixes.
    /// For example, "ANDAR_BAHAR_" + "RESULT" gives ANDAR_BAHAR_RESULT.
    /// </summary>
    public const string LG_12TH_TIMER_UPDATE = "LG_12TH_TIMER_UPDATE";              // CONTROLLS THE TIMER LIMITS
    public const string LG_RESULT = "LG_RESULT";                                    // UPDATE HISTORY
    /// <summary>
    /// The bet-accepted key doesn't always follow prefix plus BET_ACCEPTED. Here it does, giving
    /// LG_BET_ACCEPTED, but the ROULETTE key is ROULETTE_TIMER_BET_ACCEPTED and the triple key is
    /// TRIPLE_BET_ACCEPTED, so a key built from "ROULETTE_" or "TRIPLE_CHANCE_" plus BET_ACCEPTED
    /// matches no field.
    /// </summary>
    public const string LG_BET_ACCEPTED = "LG_BET_ACCEPTED";                        // BET EVENT

    //  EVENTS RELATED TO LUCKY BLUE GAME
    public const string LB_CURRENT_TIME = "LB_CURRENT_TIME";                        // CURRENT TIME
    /// <summary>
    /// These are the LG suffixes under the LB_ prefix, so LB_RESULT and LG_RESULT are different
    /// strings and reach different listeners.
    /// </summary>
    public const string LB_12TH_TIMER_UPDATE = "LB_12TH_TIMER_UPDATE";              // CONTROLLS THE TIMER LIMITS
    public const string LB_RESULT = "LB_RESULT";                                    // UPDATE HISTORY
    public const string LB_BET_ACCEPTED = "LB_BET_ACCEPTED";                        // BET EVENT


    // EVENTS RELATED TO SICBO GAEM
    public const string SICBO_NORMAL_RESULT = "SICBO_NORMAL_RESULT";                // NORMAL RESULT
    public const string SICBO_NORMAL_HISTORY = "SICBO_NORMAL_HISTORY";              // NORMAL HISTORY
     
    public const string SICBO_TIMER_RESULT = "SICBO_TIMER_RESULT";                  // TIMER RESULT
    public const string SICBO_TIMER_HISTORY = "SICBO_TIMER_HISTORY";                // TIMER HISTORY
    /// <summary>
    /// Unlike the other SICBO timer keys, this one has no TIMER_ in it. "SICBO_" + "CURRENT_TIME"
    /// gives this value, while "SICBO_TIMER_" + "CURRENT_TIME" gives no key in this class.
    /// </summary>
    public const string SICBO_CURRENT_TIME = "SICBO_CURRENT_TIME";                  // CURRNET TIME
    public const string SICBO_TIMER_BET_ACCEPTED = "SICBO_TIMER_BET_ACCEPTED";      // TIMER BET ACCEPTED 
    public const string SICBO_TIMER_UPDATE = "SICBO_TIMER_UPDATE";                  // TIMER UPDATE


    //  EVENTS RELATED TO LOTUS PRIME GAME
    public const string LG_PRIME_CURRENT_TIME = "LG_PRIME_CURRENT_TIME";                        // CURRENT TIME
    public const string LG_PRIME_12TH_TIMER_UPDATE = "LG_PRIME_12TH_TIMER_UPDATE";              // CONTROLLS THE TIMER LIMITS
    public const string LG_PRIME_RESULT = "LG_PRIME_RESULT";                                    // UPDATE HISTORY
    public const string LG_PRIME_BET_ACCEPTED = "LG_PRIME_BET_ACCEPTED";                        // BET EVENT

    //  EVENTS RELATED TO LUCKY BLUE PRIME GAME
    public const string LB_PRIME_CURRENT_TIME = "LB_PRIME_CURRENT_TIME";                        // CURRENT TIME
    public const string LB_PRIME_12TH_TIMER_UPDATE = "LB_PRIME_12TH_TIMER_UPDATE";              // CONTROLLS THE TIMER LIMITS
    public const string LB_PRIME_RESULT = "LB_PRIME_RESULT";                                    // UPDATE HISTORY
    public const string LB_PRIME_BET_ACCEPTED = "LB_PRIME_BET_ACCEPTED";                        // BET EVENT

    //  last digit
    public const string ROULETTE_CURRENT_TIME = "ROULETTE_CURRENT_TIME";                        // CURRENT TIME
    public const string ROULETTE_12TH_TIMER_UPDATE = "ROULETTE_12TH_TIMER_UPDATE";              // CONTROLLS THE TIMER LIMITS
    public const string ROULETTE_RESULT = "ROULETTE_RESULT";                                    // UPDATE HISTORY
    public const string ROULETTE_TIMER_BET_ACCEPTED = "ROULETTE_TIMER_BET_ACCEPTED";            // BET EVENT

    //  EVENTS RELATED TO LUCKY BROWN GAME
    public const string LUCKY_BROWN_HISTORY = "LUCKY_BROWN_HISTORY";                            // HISTORY
    public const string LUCKY_BROWN_RESULT = "LUCKY_BROWN_RESULT";                              // UPDATE HISTORY


    //  EVENTS RELATED TO TRIPLE CHANCE GAME
    public const string TRIPLE_CHANCE_CURRENT_TIME = "TRIPLE_CHANCE_CURRENT_TIME";              // CURRENT TIME               
    public const string TRIPLE_CHANCE_12TH_TIMER_UPDATE = "TRIPLE_CHANCE_12TH_TIMER_UPDATE";    // CONTROLS THE TIMER LIMITS
    public const string TRIPLE_CHANCE_RESULT = "TRIPLE_CHANCE_RESULT";                          // UPDATE HISTORY
    /// <summary>
    /// TRIPLE_BET_ACCEPTED lacks the CHANCE_ part, so it does not start with TRIPLE_CHANCE_ the way
    /// the three keys above and the TRIPLE_CHANCE_*_EVENT keys further down do.
    /// </summary>
    public const string TRIPLE_BET_ACCEPTED = "TRIPLE_BET_ACCEPTED";                            // BET EVENT

    //  EVENTS RELATED TO LUCKY CARD [ LC ]
    public const string LC_TIMER_CURRENT_TIME = "LC_TIMER_CURRENT_TIME";                // CURRENT TIME
    public const string LC_TIMER_NEXT_DRAW_TIME = "LC_TIMER_NEXT_DRAW_TIME";            // NEXT DRAW TIME
    public const string LC_TIMER_UPDATE = "LC_TIMER_UPDATE";                            // UPDATE TIMER
    public const string LC_TIMER_RESULT = "LC_TIMER_RESULT";                            // CURRENT RESULT
    public const string LC_TIMER_HISTORY = "LC_TIMER_HISTORY";                          // HISTORY
    public const string LC_BET_ACCEPTED = "LC_BET_ACCEPTED";                            // BET ACCEPTED
    /// <summary>
    /// LC_BET_ACCEPTED, LC_BET_REJECTED and LC_BET_TIME_REACHED are three separate bet-outcome
    /// keys, and LC_GAME_TIME_OVER is a fourth key apart from LC_BET_TIME_REACHED.
    /// </summary>
    public const string LC_BET_REJECTED = "LC_BET_REJECTED";                            // BET REJECETD 
    public const string LC_BET_TIME_REACHED = "LC_BET_TIME_REACHED";                    // BET TIME REACHED
    public const string LC_FETCHED_BET_DETAILS = "LC_FETCHED_BET_DETAILS";              // FETCHED BET DETAILS
    /// <summary>
    /// The INFO_ and TIMER_ infixes keep LC_INFO_HISTORY and LC_INFO_RESULT apart from
    /// LC_TIMER_HISTORY and LC_TIMER_RESULT, so raising one pair does not reach listeners of the
    /// other.
    /// </summary>
    public const string LC_INFO_HISTORY = "LC_INFO_HISTORY";                            // HISTORY
    public const string LC_INFO_RESULT = "LC_INFO_RESULT";                              // RESULT
    public const string LC_SCAN_DETAILS_FETCH = "LC_SCAN_DETAILS_FETCH";                // SCAN DETAIKLS FETCHED
    /// <summary>
    /// Claim outcomes come as separate keys per case (success, already claimed, time not come) and
    /// per scope (single or ALL_). A screen that reports every outcome has to listen for each key
    /// on its own.
    /// </summary>
    public const string LC_CLAIM_SUCCESS = "LC_CLAIM_SUCCESS";                          // CLAIM SUCCESS
    public const string LC_ALREADY_CLAIMED = "LC_ALREADY_CLAIMED";                      // ALRADY CLAIMED
    public const string LC_CLAIM_TIME_NOT_COME = "LC_CLAIM_TIME_NOT_COME";              // CLAIM TIME NOT COME
    public const string LC_ALL_CLAIM_SUCCESS = "LC_ALL_CLAIM_SUCCESS";                  // ALL CLAIM SUCCESS
    public const string LC_ALL_CLAIM_ALREADY = "LC_ALL_CLAIM_ALREADY";                  // ALL ALREADY CLAIMED
    public const string LC_AUTO_CLAIM_COINS = "LC_AUTO_CLAIM_COINS";                    // AUTO CLAIM COINS
    /// <summary>
    /// Each ticket-check outcome has its own key: wrong id, cancelled, already cancelled and
    /// barcode mismatch. LC_TICKET_CANCELLED is also a different key from LC_BET_CANCELLED.
    /// </summary>
    public const string LC_TICKET_ID_WRONG = "LC_TICKET_ID_WRONG";                      // TICKET ID WRONG
    public const string LC_TICKET_CANCELLED = "LC_TICKET_CANCELLED";                    // TICKET CANCELLED
    public const string LC_ALREADY_CANCELLED = "LC_ALREADY_CANCELLED";                  // ALREADY CANCELLED
    public const string LC_BARCODE_MISMATCH = "LC_BARCODE_MISMATCH";                    // BARCODE MISMATCH
    public const string LC_BET_CANCELLED = "LC_BET_CANCELLED";                          // BET CANCELLED
    public const string LC_REPRINT_DETAILS = "LC_REPRINT_DETAILS";                      // REPRINT DETAILS
    public const string LC_REPORT = "LC_REPORT";                                        // REPORT
    public const string LC_GAME_TIME_OVER = "LC_GAME_TIME_OVER";                        // GAME TIME OVER

    //  EVENTS RELATED TO TRIPLE CARD [ TR ]
    public const string TR_TIMER_UPDATE = "TR_TIMER_UPDATE";                            // TIMER UPDATE
    /// <summary>
    /// The accepted-bet key ends in _DATA here. "TR_" + "BET_ACCEPTED" gives TR_BET_ACCEPTED, which
    /// is no key in this class, while LC and SPIN95 use the plain BET_ACCEPTED suffix.
    /// </summary>
    public const string TR_BET_ACCEPTED_DATA = "TR_BET_ACCEPTED_DATA";                  // BET ACCEPTED
    public const string TR_BET_REJECTED = "TR_BET_REJECTED";                            // BET REJECTED        
    public const string TR_BET_TIME_REACHED = "TR_BET_TIME_REACHED";                    // BET TIME REACHED
    public const string TR_SCAN_DETAILS_FETCH = "TR_SCAN_DETAILS_FETCH";                // SCAN DETAILS FETCHED
    public const string TR_FETCHED_BET_DETAILS = "TR_FETCHED_BET_DETAILS";              // FETCHED BET DETAILS
    public const string TR_REPRINT_DETAILS = "TR_REPRINT_DETAILS";                      // REPRINT DETAILS
    public const string TR_INFO_HISTORY = "TR_INFO_HISTORY";                            // HISTORY
    public const string TR_INFO_RESULT = "TR_INFO_RESULT";                              // RESULT
    public const string TR_CLAIM_SUCCESS = "TR_CLAIM_SUCCESS";                          // CLAIM SUCCESS
    public const string TR_ALREADY_CLAIMED = "TR_ALREADY_CLAIMED";                      // ALREADY CLAIMED
    public const string TR_CLAIM_TIME_NOT_COME = "TR_CLAIM_TIME_NOT_COME";              // CLAIM TIME TIMER
    public const string TR_TICKET_CANCELLED = "TR_TICKET_CANCELLED";                    // TICKET CANCELLED
    public const string TR_BARCODE_MISMATCH = "TR_BARCODE_MISMATCH";                    // BARCODE MISMATCHED
    public const string TR_TICKET_ID_WRONG = "TR_TICKET_ID_WRONG";                      // TICKET ID WRONG
    public const string TR_ALL_CLAIM_SUCCESS = "TR_ALL_CLAIM_SUCCESS";                  // ALL CLAIM SUCCESS
    public const string TR_ALL_CLAIM_ALREADY = "TR_ALL_CLAIM_ALREADY";                  // ALL CLAIM ALREADY
    public const string TR_AUTO_CLAIM_COINS = "TR_AUTO_CLAIM_COINS";                    // AUTO CLAIM COINS
    public const string TR_ALREADY_CANCELLED = "TR_ALREADY_CANCELLED";                  // ALREADY CANCELLED
    public const string TR_BET_CANCELLED = "TR_BET_CANCELLED";                          // BET CANCELLED
    public const string TR_GAME_TIME_OVER = "TR_GAME_TIME_OVER";                        // GAME TIME OVER
    public const string TR_REPORT = "TR_REPORT";                                        // REPORT


    //  EVENTS RELATED TO SPIN 95 [ SPIN95 ]
    public const string SPIN95_TIMER_CURRENT_TIME = "SPIN95_TIMER_CURRENT_TIME";                // CURRENT TIMER
    public const string SPIN95_TIMER_NEXT_DRAW_TIME = "SPIN95_TIMER_NEXT_DRAW_TIME";            // NEXT DRAW TIME
    public const string SPIN95_TIMER_UPDATE = "SPIN95_TIMER_UPDATE";                            // UPDATE
    public const string SPIN95_TIMER_RESULT = "SPIN95_TIMER_RESULT";                            // RESULT
    public const string SPIN95_TIMER_HISTORY = "SPIN95_TIMER_HISTORY";                          // HISTORY
    public const string SPIN95_BET_ACCEPTED = "SPIN95_BET_ACCEPTED";                            // BET ACCEPTED
    public const string SPIN95_BET_REJECTED = "SPIN95_BET_REJECTED";                            // BET REJECTED
    public const string SPIN95_BET_TIME_REACHED = "SPIN95_BET_TIME_REACHED";                    // BET TIME REACHED
    public const string SPIN95_SCAN_DETAILS_FETCH = "SPIN95_SCAN_DETAILS_FETCH";                // SCAN DETAIKLS FETCHED
    public const string SPIN95_FETCHED_BET_DETAILS = "SPIN95_FETCHED_BET_DETAILS";              // FETCHED BET DETAILS
    public const string SPIN95_REPRINT_DETAILS = "SPIN95_REPRINT_DETAILS";                      // REPRINT DETAILS
    public const string SPIN95_TICKET_ID_WRONG = "SPIN95_TICKET_ID_WRONG";                      // TICKET ID WRONG
    public const string SPIN95_CLAIM_SUCCESS = "SPIN95_CLAIM_SUCCESS";                          // CALIM SUCCESS
    public const string SPIN95_ALREADY_CLAIMED = "SPIN95_ALREADY_CLAIMED";                      // ALREADY CLAIMED
    public const string SPIN95_CLAIM_TIME_NOT_COME = "SPIN95_CLAIM_TIME_NOT_COME";              // CLAIM TIME TIMER
    public const string SPIN95_TICKET_CANCELLED = "SPIN95_TICKET_CANCELLED";                    // TICKET CANCELLED
    public const string SPIN95_BARCODE_MISMATCH = "SPIN95_BARCODE_MISMATCH";                    // BARCODE MISMATCHED
    public const string SPIN95_ALREADY_CANCELLED = "SPIN95_ALREADY_CANCELLED";                  // ALREADY CANCELLED
    public const string SPIN95_BET_CANCELLED = "SPIN95_BET_CANCELLED";                          // BET CANCELLED
    public const string SPIN95_GAME_TIME_OVER = "SPIN95_GAME_TIME_OVER";                        // GAME TIME OVER
    public const string SPIN95_AUTO_CLAIM_COINS = "SPIN95_AUTO_CLAIM_COINS";                    // AUTO CLAIM COINS
    public const string SPIN95_ALL_CLAIM_SUCCESS = "SPIN95_ALL_CLAIM_SUCCESS";                  // ALL CLAIM SUCCESS
    public const string SPIN95_INFO_HISTORY = "SPIN95_INFO_HISTORY";                            // HISTORY
    public const string SPIN95_INFO_RESULT = "SPIN95_INFO_RESULT";                              // RESULT
    public const string SPIN95_REPORT = "SPIN95_REPORT";                                        // REPORT
    // EVENTS RELATED TO AGENT EVENTS
    public const string AGENT_REPORT = "AGENT_REPORT";                                          // AGENT REPORT

    //  EVENTS RELATED TO SORATH TIMER GAME
    public const string SORATH_TIMER_CURRENT_TIME = "SORATH_TIMER_CURRENT_TIME";                        // CURRENT TIME
    public const string SORATH_TIMER_12TH_TIMER_UPDATE = "SORATH_TIMER_12TH_TIMER_UPDATE";              // CONTROLLS THE TIMER LIMITS
    public const string SORATH_TIMER_RESULT = "SORATH_TIMER_RESULT";                                    // RESULT
    public const string SORATH_TIMER_HISTORY_UPDATE = "SORATH_TIMER_HISTORY_UPDATE";                    // HSITORY
    public const string SORATH_TIMER_BET_SEND = "SORATH_TIMER_BET_SEND";                                // SEND BET
    public const string SORATH_TIMER_GAME_RESET = "SORATH_TIMER_GAME_RESET";                            // GAEM RESET
    public const string SORATH_TIMER_BET_ACCEPTED = "SORATH_TIMER_BET_ACCEPTED";                        // BET ACCEPTED
    public const string SORATH_TIMER_HAND_ANIMATION = "SORATH_TIMER_HAND_ANIMATION";                    // HAND ANIMATION EVENT
    public const string SORATH_TIMER_TOTAL_AMOUNT_UPDATE = "SORATH_TIMER_TOTAL_AMOUNT_UPDATE";          // TOTAL AMOUNT UPDATE

    //  EVENTS RELATED TO VIP SORATH TIMER GAME
    public const string VIP_SORATH_TIMER_CURRENT_TIME = "VIP_SORATH_TIMER_CURRENT_TIME";                        // CURRENT TIME
    public const string VIP_SORATH_TIMER_12TH_TIMER_UPDATE = "VIP_SORATH_TIMER_12TH_TIMER_UPDATE";              // CONTROLLS THE TIMER LIMITS
    public const string VIP_SORATH_TIMER_RESULT = "VIP_SORATH_TIMER_RESULT";                                    // RESULT
    public const string VIP_SORATH_TIMER_HISTORY_UPDATE = "VIP_SORATH_TIMER_HISTORY_UPDATE";                    // HSITORY
    public const string VIP_SORATH_TIMER_BET_SEND = "VIP_SORATH_TIMER_BET_SEND";                                // SEND BET
    public const string VIP_SORATH_TIMER_GAME_RESET = "VIP_SORATH_TIMER_GAME_RESET";                            // GAEM RESET
    public const string VIP_SORATH_TIMER_BET_ACCEPTED = "VIP_SORATH_TIMER_BET_ACCEPTED";                        // BET ACCEPTED
    public const string VIP_SORATH_TIMER_HAND_ANIMATION = "VIP_SORATH_TIMER_HAND_ANIMATION";                    // HAND ANIMATION EVENT
    public const string VIP_SORATH_TIMER_TOTAL_AMOUNT_UPDATE = "VIP_SORATH_TIMER_TOTAL_AMOUNT_UPDATE";          // TOTAL AMOUNT UPDATE


    //  EVENTS RELATED TO SLOT GAME
    public const string SLOT_GAME_RESULT = "SLOT_GAME_RESULT";                  // SLOT RESULT
    public const string SLOT_HISTORY = "SLOT_HISTORY";                          // SLOT HSITORY

    //  EVENTS RELATED TO ANDAR BAHAR GAME
    public const string ANDAR_BAHAR_CURRENT_TIME = "ANDAR_BAHAR_CURRENT_TIME";                   // CURRVENT TIME
    public const string ANDAR_BAHAR_12TH_TIMER_UPDATE = "ANDAR_BAHAR_12TH_TIMER_UPDATE";         // CONTROLS THE TIMER LIMITS
    public const string ANDAR_BAHAR_RESULT = "ANDAR_BAHAR_RESULT";                               // RESULT
    public const string ANDAR_BAHAR_JOKER = "ANDAR_BAHAR_JOKER";                                 // JOKER      
    public const string ANDAR_BAHAR_HISTORY = "ANDAR_BAHAR_HISTORY";                             // HISTORY
    public const string ANDAR_BAHAR_BET_ACCEPTED = "ANDAR_BAHAR_BET_ACCEPTED";                   // BET ACCEPTED


    // EVENTS RELATED TO NORMAL ANDAR BAHAR GAME
    public const string NORMAL_ANDAR_BAHAR_RESULT = "NORMAL_ANDAR_BAHAR_RESULT";                // RESULT     
    public const string NORMAL_ANDAR_BAHAR_HISTORY = "NORMAL_ANDAR_BAHAR_HISTORY";              // HISTORY

    //  EVENTS RELATED TO SOCKET
    public const string SOCKET_RESET = "SOCKET_RESET";                                          // RESET THE SOCKET

    /// <summary>
    /// USER_DATA and USER_DATA_UPDATED are two keys. The second value starts with the first, which
    /// matters only to a prefix test, never to an exact match.
    /// </summary>
    public const string USER_DATA = "USER_DATA";                                                        // UPDATE USER DATA
    public const string USER_DATA_UPDATED = "USER_DATA_UPDATED";                                        // USER DATA UPDATED

    /************************************************************   SAME EVENTS RELATED TO SCRATCH GAMES   ***********************************************************/

    //  EVENTS RELATED TO ANDAR BAHAR TIMER GAMES [ ABT ]
    public const string ABT_RESULT_EVENT = "ABT_RESULT_EVENT";                      // PUSH RESULT
    /// <summary>
    /// Every ABT value is "ABT_" plus its suffix with one underscore. In the ABN block, three of
    /// the same suffixes sit after a double underscore.
    /// </summary>
    public const string ABT_BET_EVENT = "ABT_BET_EVENT";                            // BET EVENT
    public const string ABT_RESET_BET_EVENT = "ABT_RESET_BET_EVENT";                // RESET BETS
    public const string ABT_WINNING_UPDATE_EVENT = "ABT_WINNING_UPDATE_EVENT";      // WINNING UPDATE    
    public const string ABT_HAND_ID_EVENT = "ABT_HAND_ID_EVENT";                    // HAND ID            


    //  EVENTS RELATED TO ANDAR BAHAR NORMAL GAMES [ ABN ] 
    public const string ABN_RESULT_EVENT = "ABN_RESULT_EVENT";                      // PUSH RESULT
    public const string ABN_BET_EVENT = "ABN_BET_EVENT";                            // BET EVENT
    /// <summary>
    /// The value has two underscores after ABN ("ABN__RESET_BET_EVENT"), as do the winning-update
    /// and hand-id keys below. So "ABN_" + "RESET_BET_EVENT" does not equal it, and only the field
    /// yields the text. ABN_RESULT_EVENT, ABN_BET_EVENT and ABN_HITBUTTONS_RESET use a single
    /// underscore.
    /// </summary>
    public const string ABN_RESET_BET_EVENT = "ABN__RESET_BET_EVENT";               // RESET BETS
    public const string ABN_WINNING_UPDATE_EVENT = "ABN__WINNING_UPDATE_EVENT";     // WINNING UPDATE
    public const string ABN_HAND_ID_EVENT = "ABN__HAND_ID_EVENT";                   // HAND ID
    public const string ABN_HITBUTTONS_RESET = "ABN_HITBUTTONS_RESET";              // HIT BUTTONS RESET


    //  EVENTS RELATED TO LUCKY BLUE TIMER GAMES [ LUCKY_BLUE ] 
    public const string LUCKY_BLUE_RESULT_EVENT = "LUCKY_BLUE_RESULT_EVENT";                    // PUSH RESULT
    public const string LUCKY_BLUE_BET_EVENT = "LUCKY_BLUE_BET_EVENT";                          // BET EVENT
    public const string LUCKY_BLUE_OFF_TROPHY_EVENT = "LUCKY_BLUE_OFF_TROPHY_EVENT";            // OFF TROPHY            
    public const string LUCKY_BLUE_WINNING_EVENT = "LUCKY_BLUE_WINNING_EVENT";                  // WINNING UPDATE
    public const string LUCKY_BLUE_WINNING_NUMBER_EVENT = "LUCKY_BLUE_WINNING_NUMBER_EVENT";    // WINNING NUMBER
    public const string LUCKY_BLUE_HAND_ID_EVENT = "LUCKY_BLUE_HAND_ID_EVENT";                  // HAND ID EVENT

    //  EVENTS RELATED TO LUCKY BLUE PRIME TIMER GAMES [ LUCKY_BLUE_PRIME ] 
    public const string LUCKY_BLUE_PRIME_RESULT_EVENT = "LUCKY_BLUE_PRIME_RESULT_EVENT";                    // PUSH RESULT
    public const string LUCKY_BLUE_PRIME_BET_EVENT = "LUCKY_BLUE_PRIME_BET_EVENT";                          // BET EVENT
    public const string LUCKY_BLUE_PRIME_OFF_TROPHY_EVENT = "LUCKY_BLUE_PRIME_OFF_TROPHY_EVENT";            // OFF TROPHY            
    public const string LUCKY_BLUE_PRIME_WINNING_EVENT = "LUCKY_BLUE_PRIME_WINNING_EVENT";                  // WINNING UPDATE
    public const string LUCKY_BLUE_PRIME_WINNING_NUMBER_EVENT = "LUCKY_BLUE_PRIME_WINNING_NUMBER_EVENT";    // WINNING NUMBER
    public const string LUCKY_BLUE_PRIME_HAND_ID_EVENT = "LUCKY_BLUE_PRIME_HAND_ID_EVENT";                  // HAND ID EVENT



    //  EVENTS RELATED TO LUCKY BROWN GAME [ LUCKY_BROWN ]
    public const string LUCKY_BROWN_RESULT_EVENT = "LUCKY_BROWN_RESULT_EVENT";                                  // PUSHRESULT
    public const string LUCKY_BROWN_AUTO_REPLAY_EVENT = "LUCKY_BROWN_AUTO_REPLAY_EVENT";                        // AUTO REPLAY
    public const string LUCKY_BROWN_AUTO_BET_EVENT = "LUCKY_BROWN_AUTO_BET_EVENT";                              // AUTO BET EVENT
    public const string LUCKY_BROWN_HAND_ID_EVENT = "LUCKY_BROWN_HAND_ID_EVENT";                                // HAND ID EVENT
    public const string LUCKY_BROWN_WINNING_EVENT = "LUCKY_BROWN_WINNING_EVENT";                                // WINNING EVENT
    public const string LUCKY_BROWN_WINNING_NUMBER_EVENT = "LUCKY_BROWN_WINNING_NUMBER_EVENT";                  // WINNING NUMBER
    public const string LUCKY_BROWN_OFF_TROPHY_EVENT = "LUCKY_BROWN_OFF_TROPHY_EVENT";                          // OFF TROPHY
    /// <summary>
    /// LUCKY_BROWN_AUTO_SPIN_GAME is a prefix of LUCKY_BROWN_AUTO_SPIN_GAME_BET_CHECK, so only
    /// exact matching keeps these two keys apart.
    /// </summary>
    public const string LUCKY_BROWN_AUTO_SPIN_GAME = "LUCKY_BROWN_AUTO_SPIN_GAME";                              // AUTO SPIN GAME 
    public const string LUCKY_BROWN_AUTO_SPIN_GAME_BET_CHECK = "LUCKY_BROWN_AUTO_SPIN_GAME_BET_CHECK";          // BET CHECK IN AUTO SPIN ON OFF

    //  EVENTS RELATED TO LUCKY GREEN PRIME
    public const string LUCKY_GREEN_PRIME_RESULT_EVENT = "LUCKY_GREEN_PRIME_RESULT_EVENT";                   // PUSH RESULT
    public const string LUCKY_GREEN_PRIME_BET_EVENT = "LUCKY_GREEN_PRIME_BET_EVENT";                         // BET EVENT
    public const string LUCKY_GREEN_PRIME_OFF_TROPHY_EVENT = "LUCKY_GREEN_PRIME_OFF_TROPHY_EVENT";           // OFF TROPHY
    public const string LUCKY_GREEN_PRIME_WINNING_EVENT = "LUCKY_GREEN_PRIME_WINNING_EVENT";                 // WINNING EVENT
    public const string LUCKY_GREEN_PRIME_WINNING_NUMBER_EVENT = "LUCKY_GREEN_PRIME_WINNING_NUMBER_EVENT";   // WINNING NUMBER
    public const string LUCKY_GREEN_PRIME_HAND_ID_EVENT = "LUCKY_GREEN_PRIME_HAND_ID_EVENT";                 // HAND ID EVENT


    //  EVENTS RELATED TO LUCKY GREEN 
    public const string LUCKY_GREEN_RESULT_EVENT = "LUCKY_GREEN_RESULT_EVENT";                      // PUSH RESULT
    public const string LUCKY_GREEN_BET_EVENT = "LUCKY_GREEN_BET_EVENT";                            // BET EVENT
    public const string LUCKY_GREEN_OFF_TROPHY_EVENT = "LUCKY_GREEN_OFF_TROPHY_EVENT";              // OFF TROPHY
    public const string LUCKY_GREEN_WINNING_EVENT = "LUCKY_GREEN_WINNING_EVENT";                    // WINNING EVENT
    public const string LUCKY_GREEN_WINNING_NUMBER_EVENT = "LUCKY_GREEN_WINNING_NUMBER_EVENT";      // WINNING NUMBER
    public const string LUCKY_GREEN_HAND_ID_EVENT = "LUCKY_GREEN_HAND_ID_EVENT";                    // HAND ID EVENT

    //  EVENTS RELATED TO SPIN WHEEL TIMER TIMER
    public const string SPIN_TIMER_CURRENT_TIME = "SPIN_TIMER_CURRENT_TIME";                    // CURRENT TIME
    public const string SPIN_TIMER_HISTORY = "SPIN_TIMER_HISTORY";                              // HISTORY
    public const string SPIN_TIMER_UPDATE = "SPIN_TIMER_UPDATE";                                // UPDATE    
    public const string SPIN_TIMER_HAND_ID_EVENT = "SPIN_TIMER_HAND_ID_EVENT";                  // HAND ID 
    public const string SPIN_TIMER_WIN_NO = "SPIN_TIMER_WIN_NO";                                // WINNING NUMBER
    public const string SPIN_TIMER_WHEEL_RUNNING_TIME = "SPIN_TIMER_WHEEL_RUNNING_TIME";        // WHEEL RUNNING TIME
    public const string SPIN_TIMER_BET_EVENT = "SPIN_TIMER_BET_EVENT";                          // UPDATE USER BET
    public const string SPIN_TIMER_BET_STATUS = "SPIN_TIMER_BET_STATUS";                        // BET STATUS
    public const string SPIN_TIMER_BET_ACCEPTED = "SPIN_TIMER_BET_ACCEPTED";                    // BET ACCEPTED

    //  EVENTS RELATED TO SPIN WHEEL NORMAL 
    public const string SPIN_NORMAL_CURRENT_TIME = "SPIN_NORMAL_CURRENT_TIME";                  // CURRENT TIME
    public const string SPIN_NORMAL_HISTORY = "SPIN_NORMAL_HISTORY";                            // HISTORY
    public const string SPIN_NORMAL_UPDATE = "SPIN_NORMAL_UPDATE";                              // UPDATE  
    public const string SPIN_NORMAL_HAND_ID_EVENT = "SPIN_NORMAL_HAND_ID_EVENT";                // HAND ID 
    public const string SPIN_NORMAL_WIN_NO = "SPIN_NORMAL_WIN_NO";                              // WINNING NUMBER
    public const string SPIN_NORMAL_BET_STATUS = "SPIN_NORMAL_BET_STATUS";                      // BET STATUS
    public const string SPIN_NORMAL_BET_ACCEPTED = "SPIN_NORMAL_BET_ACCEPTED";                  // BET ACCEPTED

    //  EVENTS RELATED TO ROULETTE TIMER GAME
    public const string ROULETTE_TIMER_RESULT_EVENT = "ROULETTE_TIMER_RESULT_EVENT";                // RESULT
    public const string ROULETTE_TIMER_BET_EVENT = "ROULETTE_TIMER_BET_EVENT";                      // BET EVENT
    public const string ROULETTE_TIMER_OFF_TROPHY_EVENT = "ROULETTE_TIMER_OFF_TROPHY_EVENT";        // OFF TROPHY
    public const string ROULETTE_TIMER_WINNING_EVENT = "ROULETTE_TIMER_WINNING_EVENT";              // WINNING 
    public const string ROULETTE_TIMER_WINNING_NUMBER_EVENT = "ROULETTE_TIMER_WINNING_NUMBER_EVENT";// WINNING NUMBER
    /// <summary>
    /// The field name starts with L, but its value is ROULETTE_TIMER_HAND_ID_EVENT, which fits the
    /// ROULETTE_TIMER_ pattern of this block. Matching uses the value, so a literal
    /// "ROULETTE_TIMER_HAND_ID_EVENT" reaches this key.
    /// </summary>
    public const string LROULETTE_TIMER_HAND_ID_EVENT = "ROULETTE_TIMER_HAND_ID_EVENT";            // HAND ID

    //  EVENTS RELATED TO TRIPLE CHANCE TIMER GAMES [ TRIPLE_CHANCE ] 
    public const string TRIPLE_CHANCE_RESULT_EVENT = "TRIPLE_CHANCE_RESULT_EVENT";                   // PUSH RESULT
    public const string TRIPLE_CHANCE_BET_EVENT = "TRIPLE_CHANCE_BET_EVENT";                         // BET EVENT
    public const string TRIPLE_CHANCE_CLEAR_BET_EVENT = "TRIPLE_CHANCE_CLEAR_BET_EVENT";             // CLEAR BETS
    public const string TRIPLE_CHANCE_WINNING_NUMBER_EVENT = "TRIPLE_CHANCE_WINNING_NUMBER_EVENT";   // WINNING NUMBER
    public const string TRIPLE_CHANCE_WINNING_AMOUNT_EVENT = "TRIPLE_CHANCE_WINNING_AMOUNT_EVENT";   // WINNING AMOUNT
    public const string TRIPLE_CHANCE_ANIMATION_RESET_EVENT = "TRIPLE_CHANCE_ANIMATION_RESET_EVENT"; // ANIMATION RESET    

    /// <summary>
    /// The plain and RIGHT_CLICK keys share the prefix TRIPLE_CHANCE_BET_DOUBLE_ and differ after
    /// it, so a prefix test on that text matches both.
    /// </summary>
    public const string TRIPLE_CHANCE_BET_DOUBLE_EVENT = "TRIPLE_CHANCE_BET_DOUBLE_EVENT";                              // DOUBLE
    public const string TRIPLE_CHANCE_BET_DOUBLE_RIGHT_CLICK_EVENT = "TRIPLE_CHANCE_BET_DOUBLE_RIGHT_CLICK_EVENT";      // DOUBLE RESENT

    /// <summary>
    /// This is the same pairing as for DOUBLE, under the prefix TRIPLE_CHANCE_BET_TRIPLE_.
    /// </summary>
    public const string TRIPLE_CHANCE_BET_TRIPLE_EVENT = "TRIPLE_CHANCE_BET_TRIPLE_EVENT";                              // TRIPLE
    public const string TRIPLE_CHANCE_BET_TRIPLE_RIGHT_CLICK_EVENT = "TRIPLE_CHANCE_BET_TRIPLE_RIGHT_CLICK_EVENT";      // TRIPLE RESENT 


    /// <summary>
    /// The SPACE_OBJ_ and STARS_ keys carry no game prefix and come in MOVE/STOP pairs, so starting
    /// and stopping each effect uses two separate keys.
    /// </summary>
    public const string SPACE_OBJ_MOVE = "SPACE_OBJ_MOVE";                  // SPACE OBJ MOVE
    public const string SPACE_OBJ_STOP = "SPACE_OBJ_STOP";

    public const string STARS_MOVE = "STARS_MOVE";                          // STARS MOVE
    public const string STARS_STOP = "STARS_STOP";
}
