/*
 * Stages bets for a three-tier number game: single cells indexed by one digit, a 100-cell double
 * grid (00–99) and ten triple pages of 100 cells (000–999), with each stake mirrored into cell
 * captions, totals and the balance text. Click handlers add the current chip to one cell, a row or
 * column of ten, or random cells after balance, minimum and maximum checks; remove mode or right
 * click refunds instead. Each tier holds stakes twice, as an int list by cell and a string-keyed
 * dictionary, which must change together. SendBetToServer sends the dictionaries, snapshots them
 * for RepeatBet and closes betting until the accepted-data event prints, clears and reopens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Newtonsoft.Json;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
/// <summary>
/// All bet state lives in instance fields shared by the handlers below, so a handler that changes a
/// stake must also update totalBetAmount, totalAmount, the tier's play amount, the tier dictionary
/// and the cell's texts, or the sums shown and sent drift apart.
/// </summary>
public class TripleChance_BetManager : MonoBehaviour
{
    /// <summary>
    /// Holds the last result payload deserialized by UpdateResult; HighlightWinningNumber and
    /// WinningPanelDisplay read winning_money from it, so a result event must arrive before either
    /// of those runs or the field is whatever the inspector left there.
    /// </summary>
    [SerializeField]
    TripleStartDetails tripleChanceData;
    [Header("Grid prefabs")]
    [SerializeField]
    GameObject gridPrefabBox1, gridPrefabBox2;
    [SerializeField]
    GameObject tripleGridPrefabBox1, tripleGridPrefabBox2;
    [Space(5)]
    [Header("Header Details and SO")]
    [SerializeField]
    TextMeshProUGUI totalAmountText, usernameText;
    [Space(5)]
    [Header("TripleBet Highlight Check")]
    [SerializeField]
    List<Image> tripleHightlightList;
    [SerializeField]
    List<Sprite> tripleHighlightSprite;
    [SerializeField]
    List<Sprite> tripleNormalSprite;
    [SerializeField]
    List<Sprite>tripleSelectSpriteGreen;

    [Space(5)]
    [Header("Winning highlight sprite")]
    [SerializeField]
    Sprite winningSprite;
    [SerializeField]
    Sprite redSprite;
    [Space(5)]
    [Header("Double and Triple Parent Transform")]
    [SerializeField]
    Transform doubleBetParent;
    [SerializeField]
    List<Transform> tripleBetParentList;
    /// <summary>
    /// Running tens base for triple numbering in GridCreate: it grows by 10 per page, so page j
    /// starts from 10·j and its cells become 100·j + 10·k + l.
    /// </summary>
    private int gridNumberIncrease = 0;
    int gridNumberIncrease1 = 0;
    [Header("Store Single Bet Details")]
    [SerializeField]
    private List<int> singlesBet = new List<int>();
    [SerializeField]
    private List<int> singlesBetRePlay = new List<int>();
    /// <summary>
    /// Keyed by the plain index text, e.g. "7", with the cumulative stake as value; SendBetToServer
    /// sends these pairs and WinningPanelDisplay looks up the winning digit here, so it must agree
    /// with singlesBet.
    /// </summary>
    private Dictionary<string, int> singleBetDetails = new Dictionary<string, int>();
    private Dictionary<string, int> singleBetDetailsRePlay = new Dictionary<string, int>();
    [Space(5)]
    [Header("Store Double Bet Details")]
    [SerializeField]
    private List<int> doubleBet = new List<int>();
    [SerializeField]
    private List<int> doubleBetRePlay = new List<int>();
    /// <summary>
    /// Only this dictionary reaches the server and the refund in DoubleClearBet, so its values must
    /// equal the matching doubleBet entries after every change.
    /// </summary>
    private Dictionary<string, int> doubleBetDetails = new Dictionary<string, int>();
    private Dictionary<string, int> doubleBetDetailsRePlay = new Dictionary<string, int>();
    [Space(5)]
    [Header("Store Triple Bet Details")]
    [SerializeField]
    private List<tripleBetClass> tripleBet = new List<tripleBetClass>();
    [SerializeField]
    private List<tripleBetClass> tripleBetRePlay = new List<tripleBetClass>();
    /// <summary>
    /// Keyed by the three-digit number as text, e.g. "345" or "007", with the cumulative stake as
    /// value; TripleClearBet rebuilds these keys from page·100 + slot.
    /// </summary>
    private Dictionary<string, int> tripleBetDetails = new Dictionary<string, int>();
    private Dictionary<string, int> tripeBetDetailsRePlay = new Dictionary<string, int>();
    [SerializeField]
    private List<GameObject> tripleBetImages= new List<GameObject>();
    [Space(5)]
    [Header("Single double triple GameObjects Array")]
    [SerializeField]
    private List<GameObject> singleGameObjects;
    [SerializeField]
    private List<GameObject> doubleGameObjects;

    [SerializeField]
    private List<tripeleBetGameObjectClass> tripleBetObjects;
    [SerializeField]
    private List<TextMeshProUGUI> doubleBetLeftButtons;
    [SerializeField]
    private List<TextMeshProUGUI> doubleBetDownButtons;
    /// <summary>
    /// The triple page currently shown (0–9); every triple click, row, column, clear and random
    /// handler reads and writes only this page's slots, so a cell from another page must not be
    /// passed in while it is selected.
    /// </summary>
    private int tripleBetIndex = 0;
    [SerializeField]
    private List<TextMeshProUGUI> tripleBetRightButtons;
    [SerializeField]
    private List<TextMeshProUGUI> tripleBetDownButtons;
    [Space(5)]
    [Header("Triple chance Bet Class")]
    [SerializeField]
    private TripleChanceRoot BetDetails;
    [SerializeField]
    private Sprite betHighlightSprite;
    [SerializeField]
    private Sprite buttonNormalSprite1;
    [SerializeField]
    private Sprite buttonNormalSprite2;
    [SerializeField]
    private RectTransform chipPanel;
    [Space(5)]
    [Header("Current Coin")]
    [SerializeField]
    private int currentCoinValue = 10;
    [Space(5)]
    [Header("Total Bet Amount")]
    [SerializeField]
    private int totalBetAmount;
    [SerializeField]
    private int totalBetAmountReplay;
    [SerializeField]
    private TextMeshProUGUI totalBetAmountText;
    [Space(5)]
    [Header("Bet Limit Variables")]
    public GameObject MinBetPannel;
    public TextMeshProUGUI MinBetText;
    /// <summary>
    /// Per-tier stake limits set from outside this class; minimum checks refuse a bet only when
    /// both the chip and the cell's existing stake are below the minimum, maximum checks refuse
    /// when the cell's stake plus the chip would exceed the maximum.
    /// </summary>
    public static int singleBetMin;
    public static int singleBetMax;
    public static int doubleBetMin;
    public static int doubleBetMax;
    public static int TripleBetMin;
    public static int TripleBetMax;
    [Space(5)]
    [Header("Total Balance Amount")]
    [SerializeField]
    private double totalAmount;
    [Space(5)]
    [Header("Check Limit Panel")]
    [SerializeField]
    private GameObject limitReachedPanel;
    [SerializeField]
    private GameObject lowBalancePanel;
    /// <summary>
    /// Scratch flag for the row, column and double-up maximum checks; Update resets it to false
    /// whenever betting is open and nothing is staged.
    /// </summary>
    private bool limitReach;
    /// <summary>
    /// Shared loop cursor reused by many methods as a cell index; it carries nothing between calls,
    /// as each method sets it before use.
    /// </summary>
    private int increaseIndexValue = 0;
    /// <summary>
    /// Full triple number of the cell being processed, page·100 plus the slot, e.g. page 2 slot 34
    /// gives 234 and key "234".
    /// </summary>
    private int TripleStoreBetIndex = 0;

     [Space(5)]
    [Header("Sounds")]
    [SerializeField]
    private AudioSource betSound;
    [SerializeField]
    private AudioSource chipSound;
    [SerializeField]
    private AudioSource buttonSound;
    [Space(5)]
    [Header("Other Buttons sprite and booleans Windows")]
    [SerializeField]
    private Image doubleUpButton, repeatButton, infoButton, clreatButton;
    [SerializeField]
    private Sprite doubleButtonNormlaSprite, doubleButtonHighLightSprite;
    [SerializeField]
    private GameObject doubleButtonEmptySprite, clreatButtonEmptySprite;
    [SerializeField]
    private Sprite repeatButtonNormlaSprite, repeatButtonHighLightSprite,
        infoButtonNormlaSprite, infoButtonHighLightSprite, clearButtonNormlaSprite, clearButtonHighLightSprite;
    /// <summary>
    /// Set by ClearBet and AutoClearBet once at least one bet has been sent; RepeatBet only runs
    /// while it is true and clears it after replaying, and SendBetToServer also clears it.
    /// </summary>
    private bool isRepeat = false;
    [Space(5)]
    [Header("Other buttons extra Remove button")]
    [SerializeField]
    private Image removeButton;
    [SerializeField]
    private Sprite removeButtonNormlaSprite, removeButtonHighLightSprite;
    [SerializeField]
    private GameObject removeButtonEmptySprite;
    [Space(5)]
    [Header("Winning Animation")]
    [SerializeField]
    private GameObject winningNumberAnimation1, winningNumberAnimation2, winningNumberAnimation3;
    [Space(5)]
    [Header("Winning Panel Related Variables")]
    [SerializeField]
    private GameObject winningPanel;
    [SerializeField]
    private TextMeshProUGUI winningAmountText, singleBetWinAmountText, doubleBetWinAmountText, tripleBetWinAmountText;
    [Space(5)]
    [Header("Notifications")]
    [SerializeField]
    private GameObject betAcceptSuccesfully;
    [Space(5)]
    [Header("Single double triple individual total and win")]
    [SerializeField]
    private TextMeshProUGUI singleTotalAmountText;
    [SerializeField]
    private TextMeshProUGUI singleWinAmountText, doubleTotalAmountText, doubleWinAmountText, tripleTotalAmountText, tripleWinAmountText;
    [SerializeField]
    private GameObject SinglePlayBackround, DoublePlayBackround, TriplePlayBackround;
    /// <summary>
    /// Per-tier sums of staged stakes feeding the section totals; Update hides a section's
    /// background while its sum is zero.
    /// </summary>
    private int singlePlayAmount, doublePlayAmount, triplePlayAmount;
    private int singlePlayAmountReplay, doublePlayAmountReplay, triplePlayAmountReplay;
    /// <summary>
    /// When true, betting is open and the click handlers act; Start sets it, SendBetToServer clears
    /// it, and OnBetAcceptedData sets it again only inside the timer window.
    /// </summary>
    public static bool isUserAlreadyBet = false;
    /// <summary>
    /// Count of sends that carried a stake; once nonzero, clearing the felt turns on the repeat
    /// button.
    /// </summary>
    public static int betCount = 0;
    /// <summary>
    /// Scratch accumulator for row and column sums; RefreshDoubleLeftAndDown and
    /// RefreshTripleRightAndDown reset it to zero between groups.
    /// </summary>
    private int currentTotalAmount = 0;
    public static bool isHandId = false;
    /// <summary>
    /// Remove mode, turned on by RemoveBet and off by SetCoinValue and ClearBet; while on, cell,
    /// row and column clicks refund stakes instead of adding chips.
    /// </summary>
    public bool isRemove = false;
    /// <summary>
    /// Copied from totalAmount and totalBetAmount on every Update so other classes can read the
    /// current values statically.
    /// </summary>
    public static double UserCoin;
    public static int UserBetAmount;
    double TotalCoin;
    public bool isWindows=false;
    /// <summary>
    /// Scratch list the random-bet methods fill from their temporary dictionary's keys and clear
    /// before returning.
    /// </summary>
    public List<int> listOfKeys = new List<int>();
    /// <summary>
    /// Chip images swapped between the normals and highlights sprites by RandomHilight and
    /// RandomNormal, indexed by position.
    /// </summary>
    public Image[] Chips;
    public Sprite normals;
    public Sprite highlights;

    // ---- Printer ----
    [HideInInspector]
    public double PrintTotal = 0f;
    [HideInInspector]
    public string PrintDrawTime;

    /// <summary>
    /// Chip caption size factors, keyed by chip value (the chip object's name),
    /// for the Selected and Over looks.
    /// </summary>
    static readonly Dictionary<string, float> SelectedChipTextScale = new Dictionary<string, float>
    {
        {"10", 1.3225f}, {"20", 1.15f}, {"50", 1f}, {"100", 1.15f},
        {"500", 0.9025f}, {"1000", 0.8383f}
    };

    /// <summary>
    /// Same keys as SelectedChipTextScale; ApplyChipLook falls back to 0.729 when the chip's name
    /// is missing from the table for the look in use, and Normal always uses the fallback.
    /// </summary>
    static readonly Dictionary<string, float> OverChipTextScale = new Dictionary<string, float>
    {
        {"10", 1.3225f}, {"20", 1.3225f}, {"50", 1.15f}, {"100", 1.15f},
        {"500", 1.0379f}, {"1000", 0.8383f}
    };

    /// <summary>
    /// Scale of a chip in the Over and Selected looks; ApplyChipLook also divides the caption size
    /// by it so the text does not grow with the chip.
    /// </summary>
    const float ChipSelectedScale = 1.150263f;
    /// <summary>
    /// Constant factor in ApplyChipLook's caption size formula, applied to every look alike.
    /// </summary>
    const float FlashToChip = 0.7181686f;
    /// <summary>
    /// Font cached by ApplyChipLook from the first single cell's number text; it stays null until
    /// that text exists.
    /// </summary>
    TMP_FontAsset chipFont;
    bool isGreen;

    private void OnEnable()
    {
        // Each subscription here has a matching Unsubscribe in OnDisable with the same event name,
        // type argument and method; keep the two lists in step when adding or removing an event.
        EventDispatcher.Instance.Subscribe<string>("TRIPLE_CHANCE_RESULT_EVENT", UpdateResult);
        EventDispatcher.Instance.Subscribe("TRIPLE_CHANCE_CLEAR_BET_EVENT", AutoClearBet);
        EventDispatcher.Instance.Subscribe<int>("TRIPLE_CHANCE_WINNING_NUMBER_EVENT",HighlightWinningNumber);
        EventDispatcher.Instance.Subscribe("TRIPLE_CHANCE_BET_EVENT", SendBetToServer);
        EventDispatcher.Instance.Subscribe<int>("TRIPLE_CHANCE_WINNING_AMOUNT_EVENT", WinningPanelDisplay);
        EventDispatcher.Instance.Subscribe<string>("TRIPLE_CHANCE_BET_DOUBLE_EVENT", SingleBetDouble);
        EventDispatcher.Instance.Subscribe<string>("TRIPLE_CHANCE_BET_TRIPLE_EVENT", SingleBetTriple);
        EventDispatcher.Instance.Subscribe<string>("TRIPLE_CHANCE_BET_DOUBLE_RIGHT_CLICK_EVENT", SingleBetDoubleRightClick);
        EventDispatcher.Instance.Subscribe<string>("TRIPLE_CHANCE_BET_TRIPLE_RIGHT_CLICK_EVENT", SingleBetTripleRightClick);
        EventDispatcher.Instance.Subscribe("TRIPLE_BET_ACCEPTED", BetAcceptedFromServer);
        EventDispatcher.Instance.Subscribe<string>("TR_BET_ACCEPTED_DATA", OnBetAcceptedData);
    }
    private void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe<string>("TRIPLE_CHANCE_RESULT_EVENT", UpdateResult);
        EventDispatcher.Instance.Unsubscribe("TRIPLE_CHANCE_CLEAR_BET_EVENT", AutoClearBet);
        EventDispatcher.Instance.Unsubscribe<int>("TRIPLE_CHANCE_WINNING_NUMBER_EVENT",HighlightWinningNumber);
        EventDispatcher.Instance.Unsubscribe("TRIPLE_CHANCE_BET_EVENT", SendBetToServer);
        EventDispatcher.Instance.Unsubscribe<int>("TRIPLE_CHANCE_WINNING_AMOUNT_EVENT", WinningPanelDisplay);
        EventDispatcher.Instance.Unsubscribe<string>("TRIPLE_CHANCE_BET_DOUBLE_EVENT", SingleBetDouble);
        EventDispatcher.Instance.Unsubscribe<string>("TRIPLE_CHANCE_BET_TRIPLE_EVENT", SingleBetTriple);
        EventDispatcher.Instance.Unsubscribe<string>("TRIPLE_CHANCE_BET_DOUBLE_RIGHT_CLICK_EVENT", SingleBetDoubleRightClick);
        EventDispatcher.Instance.Unsubscribe<string>("TRIPLE_CHANCE_BET_TRIPLE_RIGHT_CLICK_EVENT", SingleBetTripleRightClick);
        EventDispatcher.Instance.Unsubscribe("TRIPLE_BET_ACCEPTED", BetAcceptedFromServer);
        EventDispatcher.Instance.Unsubscribe<string>("TR_BET_ACCEPTED_DATA", OnBetAcceptedData);
    }

    /// <summary>
    /// Only shows the notification; nothing in this class hides it again.
    /// </summary>
    private void BetAcceptedFromServer()
    {
        betAcceptSuccesfully.SetActive(true);
    }

    // ---- Printer ----
    // Prints the bet lists captured at bet time once the server accepts the
    // bet and sends this player's new balance.
    void OnBetAcceptedData(string json)
    {
        // Parse failures are logged and swallowed so that printing, clearing and reopening below
        // still run when the payload is malformed.
        try
        {
            JObject d = JObject.Parse(json);

            // Ack number + barcode from the server.
            if (d["ack_no"] != null)     Globe.Draw_Id = (string)d["ack_no"];
            if (d["barcode_no"] != null) Globe.Barcode = (string)d["barcode_no"];

            // Coin balance pushed by the server right after a bet is accepted.
            double newCoin;
            // The coin value arrives as text; a missing, unparsable, zero or negative value leaves
            // the balance as it is, and a value such as "1234.567" is stored and shown as 1234.57.
            if (d["coin_update"] != null && double.TryParse((string)d["coin_update"], out newCoin) && newCoin > 0)
            {
                Globe.userCoins = System.Math.Round(newCoin, 2);
                totalAmount = Globe.userCoins;
                if (totalAmountText != null)
                    totalAmountText.text = totalAmount.ToString("F2");
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Triple bet accepted parse: " + e.Message);
        }

        // Server accepted the bet -> print if Print is enabled and stake positive.
        if (Globe.Triple_Print_Check && PrintTotal >= 1d)
            Printer.TriplePrint("", PrintSingle, PrintDouble, PrintTriple, PrintTotal,
                Globe.Draw_Id, Globe.Server_Date, Globe.Serv_Hr, Globe.Serv_Min, Globe.Serv_Sec, PrintDrawTime);

        // Bet accepted -> now clear the felt.
        AutoClearBet();
        // Betting reopens only while the round timer is from 11 to 89 inclusive; a timer of 10 or
        // 90 leaves it closed until another handler opens it.
        int sec = Globe.Triple_running_timer;
        isUserAlreadyBet = sec >= 11 && sec <= 89;
    }

    /// <summary>
    /// Rebuilds the three print lists from BetDetails, so it must run after SendBetToServer fills
    /// the arrays and before anything clears them; the total and draw time are taken at the same
    /// moment.
    /// </summary>
    void CaptureBetsForPrint()
    {
        PrintSingle.Clear();
        PrintDouble.Clear();
        PrintTriple.Clear();
        foreach (SingleBetArray b in BetDetails.single_bet_array)
            PrintSingle.Add(MakePrintBet(b.value, b.chips_value));
        foreach (DoubleBetArray b in BetDetails.double_bet_array)
            PrintDouble.Add(MakePrintBet(b.value, b.chips_value));
        foreach (TripleBetArray b in BetDetails.triple_bet_array)
            PrintTriple.Add(MakePrintBet(b.value, b.chips_value));
        PrintTotal = BetDetails.total_bet;
        PrintDrawTime = Globe.Triple_Draw_Time;
    }

    /// <summary>
    /// Converts a bet key to its number for printing; "07" becomes 7 and "345" becomes 345, and
    /// text that does not parse leaves n at 0.
    /// </summary>
    static Printer.TripleBet MakePrintBet(string value, int chips)
    {
        int n; int.TryParse(value, out n);
        return new Printer.TripleBet(n, chips);
    }

    /// <summary>
    /// Replaces the whole result object, so the winning handlers see only the most recent payload.
    /// </summary>
    void UpdateResult(string jsonMessage)
    {
        tripleChanceData = JsonConvert.DeserializeObject<TripleStartDetails>(jsonMessage);
    }
    /// <summary>
    /// GridCreate must run before BoldCellNumbers and DisableHoverDetails so the generated cells
    /// exist when those walk the cells and the scene's event triggers; betting opens at the end.
    /// </summary>
    void Start()
    {
        SocketController.ActiveGame = "TripleChance";
        totalAmount = DataHandler.Instance.GetUserDetails().coin_balance;
        totalAmountText.text = DataHandler.Instance.GetUserDetails().coin_balance.ToString("F2");
        usernameText.text = DataHandler.Instance.GetUserDetails().user_name;
        GridCreate();
        DisableHoverDetails();
        // Single cells are not generated, so their alternating look is set here from their
        // position.
        for (int i = 0; i < singleGameObjects.Count; i++)
        {
            singleGameObjects[i].GetComponent<Image>().sprite = SingleNormalSprite(i);
        }
        BoldCellNumbers();
        isUserAlreadyBet = true;
        HighlightSelectedChip();
    }

    void Update()
    {
        // Mirrored every frame so the static fields never lag the instance state by more than one
        // frame.
        UserCoin = totalAmount;
        UserBetAmount = totalBetAmount;
        // Section backgrounds are hidden as soon as their sum is zero; the block below shows them
        // again only in non-window mode while something is staged.
        if (singlePlayAmount == 0 && SinglePlayBackround != null)
        {
            SinglePlayBackround.SetActive(false);
        }
        if (doublePlayAmount == 0 && DoublePlayBackround != null)
        {
            DoublePlayBackround.SetActive(false);
        }
        if (triplePlayAmount == 0 && TriplePlayBackround != null)
        {
            TriplePlayBackround.SetActive(false);
        }
        
        // Button looks follow two conditions: betting open and a positive staged total highlights
        // double and clear; otherwise they fall back to normal, and the empty-state overlays and
        // remove button are touched only outside window mode.
        if (isUserAlreadyBet == true)
        {
            if (totalBetAmount > 0)
            {
                doubleUpButton.sprite = doubleButtonHighLightSprite;
                clreatButton.sprite = clearButtonHighLightSprite;
                if (Receiver.isWindow == false)
                {
                    doubleButtonEmptySprite.SetActive(false);
                    clreatButtonEmptySprite.SetActive(false);
                    removeButton.sprite = removeButtonHighLightSprite;
                    removeButtonEmptySprite.SetActive(false);
                    if (singlePlayAmount != 0 && SinglePlayBackround != null)
                    {
                        SinglePlayBackround.SetActive(true);
                    }
                    if (doublePlayAmount != 0 && DoublePlayBackround!=null)
                    {
                        DoublePlayBackround.SetActive(true);
                    }
                    if (triplePlayAmount != 0 && TriplePlayBackround != null)
                    {
                        TriplePlayBackround.SetActive(true);
                    }
                }
            }
            else
            {
                doubleUpButton.sprite = doubleButtonNormlaSprite;
                clreatButton.sprite = clearButtonNormlaSprite;
                // With nothing staged there is nothing for a pending maximum result to apply to,
                // so the flag is reset here.
                limitReach = false;
                if (Receiver.isWindow == false) 
                { 
                    clreatButtonEmptySprite.SetActive(true);
                    doubleButtonEmptySprite.SetActive(true);
                    removeButton.sprite = removeButtonNormlaSprite;
                    removeButtonEmptySprite.SetActive(true);
                }
            }   
        }
        else
        {
            doubleUpButton.sprite = doubleButtonNormlaSprite;
            clreatButton.sprite = clearButtonNormlaSprite;
            if (Receiver.isWindow == false)
            {
                removeButton.sprite = removeButtonNormlaSprite;
                removeButtonEmptySprite.SetActive(true);
            }
        }
        // Credits coins pushed from outside once: when both flags are set, Receiver.Coin is added
        // to the balance and the message flag is cleared so the next frame does not add it again;
        // a balance of 500.00 with Coin 100 shows 600.00.
        if (TripleChance_Manager.isUserCion && Receiver.UserAddCoinMsg == true )
        {
            TotalCoin = totalAmount + Receiver.Coin;
            totalAmountText.text = TotalCoin.ToString("F2");
            totalAmount = TotalCoin;
            Debug.Log("Total Amount ------> " + TotalCoin.ToString());
            Debug.Log("totalAmount ------> " + totalAmount.ToString());
            Receiver.UserAddCoinMsg = false;
        }
    }
    public void SetCoinValue(int amount)
    {
        // Chip changes are ignored while betting is closed; a change also leaves remove mode so
        // the next cell click adds the new chip.
        if (isUserAlreadyBet == true)
        {
            chipSound.Play();
            currentCoinValue = amount;
            isRemove = false;
            HighlightSelectedChip();
        }
    }

    /// <summary>
    /// Shows the chip matching the current coin value in the Selected look and
    /// every other chip in the Normal look.
    /// </summary>
    void HighlightSelectedChip()
    {
        // A chip is selected only when its object name equals the value text exactly, so a chip
        // named "100" matches a coin value of 100.
        if (chipPanel == null) return;
        foreach (Transform chip in chipPanel)
        {
            ApplyChipLook(chip, chip.name == currentCoinValue.ToString()
                ? ChipLook.Selected
                : ChipLook.Normal);
        }
    }

    /// <summary>
    /// Hover look: a chip under the pointer shows the Over look; leaving restores
    /// the Normal look, or the Selected look if the chip is the current bet.
    /// Called by the PointerEnter / PointerExit handlers.
    /// </summary>
    public void ChipHover(Transform chip, bool over)
    {
        // A null chip is ignored; on exit the chip returns to Selected or Normal by the same name
        // rule as HighlightSelectedChip.
        if (chip == null) return;
        if (over)
        {
            ApplyChipLook(chip, ChipLook.Over);
            return;
        }
        ApplyChipLook(chip, chip.name == currentCoinValue.ToString()
            ? ChipLook.Selected
            : ChipLook.Normal);
    }

    /// <summary>
    /// Sets one chip's scale, plate colour and caption for the given look. Trace for chip "100"
    /// Selected: scale 1.150263, factor 1.15, size 40 × 1.15 × 0.7181686 / 1.150263 ≈ 28.72, about
    /// 33.0 on screen under the chip's scale; a Normal chip gets 40 × 0.729 × 0.7181686 ≈ 20.94.
    /// </summary>
    void ApplyChipLook(Transform chip, ChipLook look)
    {
        // The chip captions take the font of the single cell numbers.
        if (chipFont == null && singleGameObjects != null && singleGameObjects.Count > 0 && singleGameObjects[0] != null)
        {
            // Only the first single cell's child 0 is read, and only until a font is found; later
            // calls reuse the cached one.
            TextMeshProUGUI cellNumber = singleGameObjects[0].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            if (cellNumber != null) chipFont = cellNumber.font;
        }
        // Over and Selected share the enlarged scale; only Normal returns to 1.
        float scale = look == ChipLook.Normal ? 1f : ChipSelectedScale;

        chip.localScale = new Vector3(scale, scale, 1f);

        Image plate = chip.GetComponent<Image>();
        if (plate != null) plate.color = Color.white;

        TextMeshProUGUI t = chip.GetComponentInChildren<TextMeshProUGUI>(true);
        if (t == null) return;
        if (chipFont != null && t.font != chipFont) t.font = chipFont;
        // Word wrapping is turned off so a caption stays on one line at any of these sizes.
        t.enableWordWrapping = false;

        // The caption size is kept independent of the chip scale.
        float chipF = 0.729f;
        if (look == ChipLook.Selected && SelectedChipTextScale.ContainsKey(chip.name))
            chipF = SelectedChipTextScale[chip.name];
        if (look == ChipLook.Over && OverChipTextScale.ContainsKey(chip.name))
            chipF = OverChipTextScale[chip.name];
        // Dividing by scale cancels the chip's own scale on its child caption, so the on-screen
        // text size depends only on the factor chosen above.
        t.fontSize = 40f * chipF * FlashToChip / scale;
    }

    /// <summary>
    /// Remove mode stays on until SetCoinValue or ClearBet resets it, so every cell, row or column
    /// click in between takes stakes off.
    /// </summary>
    public void RemoveBet()
    {
        buttonSound.Play();
        isRemove = true;
    }
   
    /// <summary>
    /// Even positions get sprite 1, odd positions sprite 2; 4 gives sprite 1 and 7 gives sprite 2.
    /// </summary>
    Sprite SingleNormalSprite(int i)
    {
        if (i % 2 != 0) return buttonNormalSprite2;
        return buttonNormalSprite1;
    }

    /// <summary>
    /// Uses the parity of the digit sum, matching GridCreate's prefab choice: 23 sums to 5 and gets
    /// sprite 2, 46 sums to 10 and gets sprite 1.
    /// </summary>
    Sprite DoubleNormalSprite(int n)
    {
        if((n / 10 + n % 10) % 2 != 0)
            return buttonNormalSprite2;
        return buttonNormalSprite1;
    }
    /// <summary>
    /// Only the last two digits count, so 345 and 45 get the same sprite (4 + 5 = 9, sprite 2);
    /// callers may pass either the full number or the slot index.
    /// </summary>
    Sprite TripleNormalSprite(int n)
    {
        if (((n % 100) / 10 + n % 10) % 2 != 0)
            return buttonNormalSprite2;
        return buttonNormalSprite1;
    }

    /// <summary>
    /// Switches a cell between its normal layout and the compact bet layout.
    /// The normal number and caption layout is saved on first use and restored
    /// when the bet is cleared.
    /// </summary>
    void SetBetLayout(TextMeshProUGUI number, bool bet)
    {
        number.alignment = TextAlignmentOptions.Center;
        // Cells without a second child have no caption to move, so only the centering above is
        // applied.
        if (number.transform.parent == null || number.transform.parent.childCount < 2) return;
        TextMeshProUGUI caption = number.transform.parent.GetChild(1).GetComponent<TextMeshProUGUI>();
        if (caption == null) return;

        RectTransform numRt = number.rectTransform;
        RectTransform capRt = caption.rectTransform;

        // The layout present on the first call for a number text is stored and reused by every
        // later call; switching a cell out of bet mode restores exactly that.
        if (!cellTextNormal.TryGetValue(number, out var saved))
        {
            saved = (number.fontSize, numRt.anchoredPosition, numRt.sizeDelta,
                     caption.fontSize, capRt.anchoredPosition, capRt.sizeDelta, caption.alignment);
            cellTextNormal[number] = saved;
        }

        if (!bet)
        {
            number.fontSize       = saved.Item1; numRt.anchoredPosition = saved.Item2; numRt.sizeDelta = saved.Item3;
            caption.fontSize      = saved.Item4; capRt.anchoredPosition = saved.Item5; capRt.sizeDelta = saved.Item6;
            caption.alignment     = saved.Item7;
            return;
        }

        // Bet mode: the layout scales down with the number moved up and the
        // caption moved down below it.
        float s = saved.Item1 / 28.8f;
        number.fontSize         = 25f * s;
        numRt.anchoredPosition  = new Vector2(0f, 12.5f * s);
        numRt.sizeDelta         = new Vector2(saved.Item3.x, 30f * s);
        caption.fontSize        = 17f * s;
        caption.alignment       = TextAlignmentOptions.Center;
        capRt.anchoredPosition  = new Vector2(0f, -17.15f * s);
        capRt.sizeDelta         = new Vector2(saved.Item6.x, 20.4f * s);
    }

    /// <summary>
    /// Every cell number caption (single, double, triple) renders bold.
    /// </summary>
    void BoldCellNumbers()
    {
        void Bold(GameObject cell)
        {
            if (cell == null || cell.transform.childCount == 0) return;
            TextMeshProUGUI n = cell.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            // The flag is added with |=, so existing styles stay and a second call changes
            // nothing.
            if (n != null) n.fontStyle |= FontStyles.Bold;
        }

        foreach (GameObject g in singleGameObjects) Bold(g);
        foreach (GameObject g in doubleGameObjects) Bold(g);
        foreach (tripeleBetGameObjectClass row in tripleBetObjects)
            foreach (GameObject g in row.tripleGameObjects) Bold(g);
    }

    /// <summary>
    /// Switches off every scene EventTrigger, inactive ones included, whose entries only call
    /// SetActive on objects whose names start with "Details", and hides those objects. A trigger
    /// with no entries, an entry with no persistent listener, or any listener with another target
    /// or method keeps the trigger enabled.
    /// </summary>
    void DisableHoverDetails()
    {
        EventTrigger[] v = FindObjectsOfType<EventTrigger>(true);
        foreach (EventTrigger t in v)
        {
            bool validCase = t.triggers.Count > 0;
            foreach (EventTrigger.Entry e in t.triggers)
            {
                int numberOfSubscribers = e.callback.GetPersistentEventCount();
                if (numberOfSubscribers == 0)
                {
                    validCase = false;
                    break;
                }
                for (int i = 0; i < numberOfSubscribers; i++)
                {
                    GameObject target = e.callback.GetPersistentTarget(i) as GameObject;
                    if (target == null || !target.name.StartsWith("Details") || e.callback.GetPersistentMethodName(i) != "SetActive")
                    {
                        validCase = false;
                    }
                }
                if (!validCase) break;
            }
            if (validCase)
            {
                t.enabled=false;
                foreach (EventTrigger.Entry e in t.triggers)
                {
                    // Only listener 0 of each entry is hidden; the checks above ensure every entry
                    // has at least one listener and that each is such a Details object.
                    GameObject target = e.callback.GetPersistentTarget(0) as GameObject;
                    target.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Builds the double grid and the ten triple pages, labels each cell with its zero-padded
    /// number, sets the row and column labels to "0", and in window mode turns off hover triggers
    /// and empties payout texts.
    /// </summary>
    void GridCreate()
    {
        for (int j = 0; j < 10; j++)
        {
            for (int k = 0; k < 10; k++)
            {
                if ((j + k) % 2 == 0)
                {
                    GameObject tempSingleDubleGrid = Instantiate(gridPrefabBox1, doubleBetParent);
                    // The number is 10·row + column, so the list index equals the number; 7 is
                    // named "07" and its details read "No: 007".
                    int tnum = j * 10 + k;
                    tempSingleDubleGrid.name = tnum.ToString("D2");
                    tempSingleDubleGrid.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = tnum.ToString("D2");
                    tempSingleDubleGrid.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "No: " + tnum.ToString("D3");

                    doubleGameObjects.Add(tempSingleDubleGrid);
                }
                else
                {
                    GameObject tempSingleDubleGrid = Instantiate(gridPrefabBox2, doubleBetParent);
                    int tnum = j * 10 + k;
                    tempSingleDubleGrid.name = tnum.ToString("D2");
                    tempSingleDubleGrid.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = tnum.ToString("D2");
                    tempSingleDubleGrid.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "No: " + tnum.ToString("D3");

                    doubleGameObjects.Add(tempSingleDubleGrid);
                }
            }
        }
        // Each triple page j holds rows k and columns l; the number is built as (10·j + k) · 10 +
        // l, so page 3, row 4, column 5 gives 345, stored in tripleBetObjects[3] at index 45.
        for (int j = 0; j < 10; j++)
        {
            for (int k = 0; k < 10; k++)
            {
                for (int l = 0; l < 10; l++)
                {
                    // Parity of row plus column within the page picks the prefab, giving the same
                    // checkerboard on every page.
                    if ((k + l) % 2 == 0)
                    {
                        GameObject tempTripleGrid = Instantiate(tripleGridPrefabBox1, tripleBetParentList[j]);
                        int tnum = gridNumberIncrease + (k);
                        tnum = tnum * 10;
                        tnum = tnum + (l);
                        tempTripleGrid.name = tnum.ToString("D3");
                        tempTripleGrid.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = tnum.ToString("D3");
                        tempTripleGrid.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "No: " + tnum.ToString("D3");
                        // The cell sprite is set from TripleNormalSprite so it matches what the
                        // clear and remove paths restore later.
                        tempTripleGrid.GetComponent<Image>().sprite=TripleNormalSprite(tnum);
                        tripleBetObjects[j].tripleGameObjects.Add(tempTripleGrid);
                    }
                    else
                    {
                        GameObject tempTripleGrid = Instantiate(tripleGridPrefabBox2, tripleBetParentList[j]);
                        int tnum = gridNumberIncrease + (k);
                        tnum = tnum * 10;
                        tnum = tnum + (l);
                        tempTripleGrid.name = tnum.ToString("D3");
                        tempTripleGrid.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = tnum.ToString("D3");
                        tempTripleGrid.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "No: " + tnum.ToString("D3");
                        tempTripleGrid.GetComponent<Image>().sprite = TripleNormalSprite(tnum);
                        tripleBetObjects[j].tripleGameObjects.Add(tempTripleGrid);
                    }
                }
            }
            gridNumberIncrease = gridNumberIncrease + 10;
        }
        foreach (TextMeshProUGUI t in doubleBetLeftButtons)
        {
            t.text = "0";
        }
        foreach (TextMeshProUGUI t in doubleBetDownButtons)
        {
            t.text = "0";
        }
        foreach (TextMeshProUGUI t in tripleBetRightButtons)
        {
            t.text = "0";
        }
        foreach (TextMeshProUGUI t in tripleBetDownButtons)
        {
            t.text = "0";
        }
        // In window mode hover triggers start disabled and payout texts empty; the bet handlers
        // fill the payout text and keep the trigger off.
        if (Receiver.isWindow)
        {
            foreach (GameObject t in singleGameObjects)
            {
                t.gameObject.GetComponent<EventTrigger>().enabled = false;
                t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
            }
            foreach (GameObject t in doubleGameObjects)
            {
                t.gameObject.GetComponent<EventTrigger>().enabled = false;
                t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
            }
            for (int j = 0; j < tripleBetObjects.Count; j++)
            {
                foreach (GameObject t in tripleBetObjects[j].tripleGameObjects)
                {
                    t.gameObject.GetComponent<EventTrigger>().enabled = false;
                    t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
                }
            }
        }
    }
    /// <summary>
    /// Refunds the whole stake on one single cell and resets its look; a cell without a stake, or
    /// closed betting, leaves everything unchanged.
    /// </summary>
    public void SingleButtonRightClick(int index)
    {
        if (isUserAlreadyBet)
        {
            if (singlesBet[index] != 0)
            {
                singleBetDetails.Remove(index.ToString());
                if (index % 2 == 0)
                {
                    singleGameObjects[index].GetComponent<Image>().sprite = buttonNormalSprite1;
                }
                else
                {
                    singleGameObjects[index].GetComponent<Image>().sprite = buttonNormalSprite2;
                }
                TextMeshProUGUI numberText = singleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = singleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, false);
                numberText.color = Color.black;
                betText.text = "";
                // Refunded before the list entry is zeroed, since these three lines read the stake
                // from singlesBet.
                totalBetAmount -= singlesBet[index];
                totalAmount += singlesBet[index];
                singlePlayAmount -= singlesBet[index];
                singlesBet[index] = 0;
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
                singleGameObjects[index].gameObject.GetComponent<EventTrigger>().enabled = false;
            }
        }
    }
    /// <summary>
    /// A plain click adds currentCoinValue to one single cell after minimum, balance and maximum
    /// checks; in remove mode, or on the frame the right button goes down, it refunds the cell's
    /// whole stake instead.
    /// </summary>
    public void SingleBetButton(int index)
    {
        if (isUserAlreadyBet == true)
        {
            // GetMouseButtonDown(1) is true only in the frame the right button is pressed, so a
            // held button does not keep removing.
            if (isRemove || Input.GetMouseButtonDown(1))
            {
                if (singlesBet[index] != 0)
                {
                    int singleBetAmount = singlesBet[index];
                    singleBetDetails.Remove(index.ToString());
                    if (Receiver.isWindow)
                    {
                        if (index % 2 == 0)
                        {
                            singleGameObjects[index].GetComponent<Image>().sprite = buttonNormalSprite1;
                            singleGameObjects[index].GetComponent<Button>().interactable = true;

                        }
                        else
                        {

                            singleGameObjects[index].GetComponent<Image>().sprite = buttonNormalSprite2;
                            singleGameObjects[index].GetComponent<Button>().interactable = true;
                        }
                    }
                    else
                    {
                        singleGameObjects[index].GetComponent<Image>().sprite = SingleNormalSprite(index);
                    }

                    TextMeshProUGUI numberText = singleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = singleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, false);
                    numberText.color = Color.black;
                    betText.text = "";
                    totalBetAmount -= singlesBet[index];
                    totalAmount += singlesBet[index];
                    singlesBet[index] = 0;
                    totalBetAmountText.text = totalBetAmount.ToString();
                    totalAmountText.text = totalAmount.ToString("F2");
                    singlePlayAmount -= singleBetAmount;
                    singleTotalAmountText.text = singlePlayAmount.ToString();
                    return;
                }
            }
            else
            {
                // The minimum refuses only when both the chip and the current stake are below it:
                // with a minimum of 20, a 10 chip on an empty cell is refused, but once the cell
                // holds 20 a 10 chip is accepted.
                if (currentCoinValue < singleBetMin && singlesBet[index] < singleBetMin)
                {
                    MinBetText.text= "Minimum Bet is " + singleBetMin;
                    MinBetPannel.SetActive(true);
                    return;
                }

                // Compares the remaining balance with one chip; staged stakes are already out of
                // totalAmount, so they are not counted twice.
                if (totalAmount < currentCoinValue)
                {
                    lowBalancePanel.SetActive(true);
                    return;
                }
                // With a maximum of 1000 and a stake of 950, a 50 chip reaches exactly 1000 and is
                // accepted, while a 100 chip would reach 1050 and is refused.
                if (singlesBet[index] + currentCoinValue > singleBetMax)
                {
                    limitReachedPanel.SetActive(true);
                    Debug.Log("Limit Reached.");
                    return;
                }
                betSound.Play();
                // The list is updated first so an existing dictionary key takes the new cumulative
                // stake; a new key is added with the chip value.
                singlesBet[index] = singlesBet[index] + currentCoinValue;
                if (singleBetDetails.ContainsKey(index.ToString()))
                {
                    singleBetDetails[index.ToString()] = singlesBet[index];
                    singleGameObjects[index].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = singleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = singleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = singlesBet[index].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    singlePlayAmount += currentCoinValue;
                }
                else
                {
                    singleBetDetails.Add(index.ToString(), currentCoinValue);
                    singleGameObjects[index].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = singleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = singleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = singlesBet[index].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    singlePlayAmount += currentCoinValue;
                }
                // Window mode fills the details panel instead of the section total: "Play: 30" and
                // a payout of 30 × 9 = 270 for a stake of 30.
                if (Receiver.isWindow)
                {
                    Transform singleDubleDetails = singleGameObjects[index].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedSingleDoubleUp = singleDubleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedSingleDoubleDown = singleDubleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedSingleDoubleUp.text = "Play: " + singlesBet[index];
                    yellowDottedSingleDoubleDown.text = (singlesBet[index] * 9).ToString();
                    singleGameObjects[index].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else
                {
                    singleTotalAmountText.text = singlePlayAmount.ToString();
                    totalBetAmountText.text = totalBetAmount.ToString();
                    totalAmountText.text = totalAmount.ToString("F2");
                }
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
            }
        }
    }
    /// <summary>
    /// Refunds a whole double stake. The button name is parsed for the index and used as the
    /// dictionary key as it stands, so it must be the two-digit form, e.g. "07", to remove the
    /// right key.
    /// </summary>
    public void SingleBetDoubleRightClick(string buttonName)
    {
        if (isUserAlreadyBet)
        {
            int index = int.Parse(buttonName);
            int doubleBetAmount = doubleBet[index];
            if (doubleBetAmount != 0)
            {
                doubleBetDetails.Remove(buttonName);
                // The two loops scan all 100 numbers only to reach the one equal to index; the
                // parity of its digits picks its normal sprite, and the cell is made interactable
                // again.
                for (int j = 0; j < 10; j++)
                {
                    for (int k = 0; k < 10; k++)
                    {
                        if ((j + k) % 2 == 0)
                        {
                            int num = j * 10 + k;
                            if (index == num)
                            {
                                doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite1;
                                doubleGameObjects[num].GetComponent<Button>().interactable = true;

                            }
                        }
                        else
                        {
                            int num = j * 10 + k;
                            if (index == num)
                            {
                                doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite2;
                                doubleGameObjects[num].GetComponent<Button>().interactable = true;
                            }
                        }
                    }
                }
                TextMeshProUGUI numberText = doubleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = doubleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, false);
                numberText.color = Color.black;
                betText.text = "";
                doubleBet[index] = 0;
                totalBetAmount -= doubleBetAmount;
                totalAmount += doubleBetAmount;
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
                doublePlayAmount -= doubleBetAmount;
                doubleGameObjects[index].gameObject.GetComponent<EventTrigger>().enabled = false;
                RefreshDoubleLeftAndDown();
            }
        }
    }

    /// <summary>
    /// Double-grid version of SingleBetButton: adds the chip to one cell after the checks, or
    /// refunds the whole stake in remove mode or on a right-button press.
    /// </summary>
    public void SingleBetDouble(string buttonName)
    {
        if (isUserAlreadyBet == true)
        {
            if (isRemove || Input.GetMouseButtonDown(1))
            {
                int index = int.Parse(buttonName);
                int doubleBetAmount = doubleBet[index];
                if (doubleBetAmount != 0)
                {
                    doubleBetDetails.Remove(buttonName);
                    for (int j = 0; j < 10; j++)
                    {
                        for (int k = 0; k < 10; k++)
                        {
                            if ((j + k) % 2 == 0)
                            {
                                int num = j * 10 + k;
                                if (index == num)
                                {
                                    doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite1;
                                    doubleGameObjects[num].GetComponent<Button>().interactable = true;

                                }
                            }
                            else
                            {
                                int num = j * 10 + k;
                                if (index == num)
                                {
                                    doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite2;
                                    doubleGameObjects[num].GetComponent<Button>().interactable = true;
                                }
                            }
                        }
                    }
                    TextMeshProUGUI numberText = doubleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = doubleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, false);
                    numberText.color = Color.black;
                    betText.text = "";
                    doubleBet[index] = 0;
                    totalBetAmount -= doubleBetAmount;
                    totalAmount += doubleBetAmount;
                    totalBetAmountText.text = totalBetAmount.ToString();
                    totalAmountText.text = totalAmount.ToString("F2");
                    doublePlayAmount -= doubleBetAmount;
                    doubleTotalAmountText.text = doublePlayAmount.ToString();
                    RefreshDoubleLeftAndDown();
                    return;
                }
            }
            else
            {
                // The existing stake is read before the minimum check so a cell that already holds
                // the minimum can take smaller chips.
                int doubleBetAmount = doubleBet[int.Parse(buttonName)];
                if (currentCoinValue < doubleBetMin && doubleBetAmount < doubleBetMin)
                {
                    MinBetText.text = "Minimum Bet is " + doubleBetMin;
                    MinBetPannel.SetActive(true);
                    return;
                }
                if (totalAmount < currentCoinValue)
                {
                    lowBalancePanel.SetActive(true);
                    return;
                }
                int index = int.Parse(buttonName);
                if (doubleBet[index] + currentCoinValue > doubleBetMax)
                {
                    limitReachedPanel.SetActive(true);
                    Debug.Log("Limit Reached.");
                    return;
                }
                betSound.Play();
                doubleBet[index] = doubleBet[index] + currentCoinValue;
                if (doubleBetDetails.ContainsKey(buttonName))
                {
                    doubleBetDetails[buttonName] = doubleBet[index];
                    doubleGameObjects[index].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = doubleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = doubleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = doubleBet[index].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    doublePlayAmount += currentCoinValue;
                }
                else
                {
                    doubleBetDetails.Add(buttonName, currentCoinValue);
                    doubleGameObjects[index].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = doubleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = doubleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = doubleBet[index].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    doublePlayAmount += currentCoinValue;
                }
                if (Receiver.isWindow)
                {
                    Transform singleDubleDetails = doubleGameObjects[index].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedSingleDoubleUp = singleDubleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedSingleDoubleDown = singleDubleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedSingleDoubleUp.text = "Play: " + doubleBet[index];
                    // The payout shown is the stake times 90, e.g. 20 shows 1800.
                    yellowDottedSingleDoubleDown.text = (doubleBet[index] * 90).ToString();
                    doubleGameObjects[index].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else
                {
                    doubleTotalAmountText.text = doublePlayAmount.ToString();
                    totalBetAmountText.text = totalBetAmount.ToString();
                    totalAmountText.text = totalAmount.ToString("F2");
                }
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
                // Row and column totals are rebuilt from doubleBet after every change rather than
                // adjusted in place.
                RefreshDoubleLeftAndDown();
            }
        }
    }
    /// <summary>
    /// Triple click handler for the current page. The button name is the full three-digit number;
    /// subtracting page·100 gives the slot, so "345" on page 3 becomes 45. The clicked cell must
    /// belong to the current page so the slot falls in 0–99.
    /// </summary>
    public void SingleBetTriple(string buttonName)
    {
        if (isUserAlreadyBet == true)
        {
            if (isRemove || Input.GetMouseButtonDown(1))
            {
                int index;
                // Page 0 parses the name directly; with pageStart 0 the result would be the same.
                if (tripleBetIndex != 0)
                {
                    int pageStart = tripleBetIndex * 100;
                    index = int.Parse(buttonName) - pageStart;
                }
                else
                {
                    index = int.Parse(buttonName);
                }
                int tripleBetAmount = tripleBet[tripleBetIndex].tripleBetList[index];
                if (tripleBetAmount != 0)
                {
                    betSound.Play();
                    tripleBetDetails.Remove(buttonName);
                    for (int j = 0; j < 10; j++)
                    {
                        for (int k = 0; k < 10; k++)
                        {
                            int num = j * 10 + k;
                            if (index == num)
                            {
                                tripleBetObjects[tripleBetIndex].tripleGameObjects[num].GetComponent<Image>().sprite = TripleNormalSprite(num);
                                tripleBetObjects[tripleBetIndex].tripleGameObjects[num].GetComponent<Button>().interactable = true;
                            }
                        }
                    }
                    TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, false);
                    numberText.color = Color.black;
                    betText.text = "";
                    totalBetAmount -= tripleBetAmount;
                    totalAmount += tripleBetAmount;
                    tripleBet[tripleBetIndex].tripleBetList[index] = 0;
                    totalBetAmountText.text = totalBetAmount.ToString();
                    totalAmountText.text = totalAmount.ToString("F2");
                    // The tab look set here is replaced a few lines below by the page check, which
                    // decides the final sprite.
                    tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
                    triplePlayAmount -= tripleBetAmount;
                    tripleTotalAmountText.text = triplePlayAmount.ToString();
                    RefreshTripleRightAndDown();
                    if (TripleAmountCheckGreenHigiLight())
                    {
                        tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
                    }
                    else
                    {
                        tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
                    }
                }
            }
            else
            {
                // Here the balance check runs before the minimum check, so a player with too
                // little balance sees the low-balance panel even when the chip is also below the
                // minimum.
                if (totalAmount < currentCoinValue)
                {
                    lowBalancePanel.SetActive(true);
                    return;
                }
                int index;
                if (tripleBetIndex != 0)
                {
                    int pageStart = tripleBetIndex * 100;
                    index = int.Parse(buttonName) - pageStart;
                }
                else
                {
                    index = int.Parse(buttonName);
                }
                int tripleBetAmount = tripleBet[tripleBetIndex].tripleBetList[index];
                if (currentCoinValue < TripleBetMin && tripleBetAmount < TripleBetMin)
                {
                    MinBetText.text = "Minimum Bet is " + TripleBetMin;
                    MinBetPannel.SetActive(true);
                    return;
                }
                if (tripleBet[tripleBetIndex].tripleBetList[index] + currentCoinValue > TripleBetMax)
                {
                    limitReachedPanel.SetActive(true);
                    Debug.Log("Limit Reached.");
                    return;
                }
                betSound.Play();
                tripleBet[tripleBetIndex].tripleBetList[index] = tripleBet[tripleBetIndex].tripleBetList[index] + currentCoinValue;
                if (tripleBetDetails.ContainsKey(buttonName))
                {
                    tripleBetDetails[buttonName] = tripleBet[tripleBetIndex].tripleBetList[index];
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[index].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = tripleBet[tripleBetIndex].tripleBetList[index].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    triplePlayAmount += currentCoinValue;
                }
                else
                {
                    tripleBetDetails.Add(buttonName, currentCoinValue);
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[index].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = tripleBet[tripleBetIndex].tripleBetList[index].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    triplePlayAmount += currentCoinValue;
                }
                if (Receiver.isWindow)
                {
                    Transform tripleDetails = tripleBetObjects[tripleBetIndex].tripleGameObjects[index].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedTripleUp = tripleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedTripleDown = tripleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedTripleUp.text = "Play: " + tripleBet[tripleBetIndex].tripleBetList[index];
                    // The payout shown is the stake times 900, e.g. 10 shows 9000.
                    yellowDottedTripleDown.text = (tripleBet[tripleBetIndex].tripleBetList[index] * 900).ToString();
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[index].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else
                {
                    tripleTotalAmountText.text = triplePlayAmount.ToString();
                    totalBetAmountText.text = totalBetAmount.ToString();
                    totalAmountText.text = totalAmount.ToString("F2");
                }
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
                RefreshTripleRightAndDown();
                // The page tab shows the highlight sprite while any slot of the current page holds
                // a stake, the normal sprite otherwise.
                if (TripleAmountCheckGreenHigiLight())
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
                }
                else
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
                }
            }
        }
    }

    /// <summary>
    /// Refunds a whole triple stake on the current page without the remove-mode check; the slot
    /// comes from the button name minus page·100 as in SingleBetTriple.
    /// </summary>
    public void SingleBetTripleRightClick(string buttonName)
    {
        if (isUserAlreadyBet == true)
        {
            int index;
            if (tripleBetIndex != 0)
            {
                int pageStart = tripleBetIndex * 100;
                index = int.Parse(buttonName) - pageStart;
            }
            else
            {
                index = int.Parse(buttonName);
            }
            int tripleBetAmount = tripleBet[tripleBetIndex].tripleBetList[index];
            print("check Limit" + tripleBetAmount);
            if (tripleBetAmount != 0)
            {
                tripleBetDetails.Remove(buttonName);
                for (int j = 0; j < 10; j++)
                {
                    for (int k = 0; k < 10; k++)
                    {
                        if ((j + k) % 2 == 0)
                        {
                            int num = j * 10 + k;
                            if (index == num)
                            {
                                tripleBetObjects[tripleBetIndex].tripleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite1;

                            }
                        }
                        else
                        {
                            int num = j * 10 + k;
                            if (index == num)
                            {
                                tripleBetObjects[tripleBetIndex].tripleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite2;
                            }
                        }
                    }
                }
                TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, false);
                numberText.color = Color.black;
                betText.text = "";
                totalBetAmount -= tripleBetAmount;
                totalAmount += tripleBetAmount;
                tripleBet[tripleBetIndex].tripleBetList[index] = 0;
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
                tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
                triplePlayAmount -= tripleBetAmount;
                tripleBetObjects[tripleBetIndex].tripleGameObjects[index].gameObject.GetComponent<EventTrigger>().enabled = false;
                RefreshTripleRightAndDown();
                if (TripleAmountCheckGreenHigiLight())
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
                }
                else
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
                }
            }
        }
    }
    /// <summary>
    /// Refunds a whole double row. Value is the row's first number (0, 10, … 90) and the ten cells
    /// Value to Value+9 are reset; cells without a stake pass through with zero amounts.
    /// </summary>
    public void DoubleBetLeftRightClick(int Value)
    {
        if (isUserAlreadyBet == true)
        {
            currentTotalAmount = 0;
            betSound.Play();
            increaseIndexValue = 0;   
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i + Value;
                // Removing a key that is absent does nothing; Dictionary.Remove only returns
                // false.
                doubleBetDetails.Remove(increaseIndexValue.ToString("D2"));
                doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = DoubleNormalSprite(increaseIndexValue);
                TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, false);
                numberText.color = Color.black;
                betText.text = "";
                totalBetAmount -= doubleBet[increaseIndexValue];
                totalAmount += doubleBet[increaseIndexValue];
                doublePlayAmount -= doubleBet[increaseIndexValue];
                if (Receiver.isWindow)
                {
                    Transform singleDubleDetails = doubleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedSingleDoubleUp = singleDubleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedSingleDoubleDown = singleDubleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedSingleDoubleUp.text = "Play: ";
                    yellowDottedSingleDoubleDown.text = "";
                    doubleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else if (doublePlayAmount != 0)
                {
                    doubleTotalAmountText.text = doublePlayAmount.ToString();
                }
                else
                {
                    doubleTotalAmountText.text = "";
                }
                doubleBet[increaseIndexValue] = 0;
                currentTotalAmount -= doubleBet[increaseIndexValue];
            }
            totalBetAmountText.text = totalBetAmount.ToString();
            totalAmountText.text = totalAmount.ToString("F2");
            RefreshDoubleLeftAndDown();
        }
    }
    /// <summary>
    /// Adds the chip to all ten cells of a double row, or refunds the row in remove mode or on a
    /// right-button press; Value is the row's first number.
    /// </summary>
    public void DoubleBetLeft(int Value)
    {
        if (isUserAlreadyBet == true)
        {
            if (isRemove || Input.GetMouseButtonDown(1))
            {
                currentTotalAmount = 0;
                betSound.Play();
                increaseIndexValue = 0;
                for (int i = 0; i < 10; i++)
                {
                    increaseIndexValue = i + Value;
                    doubleBetDetails.Remove(increaseIndexValue.ToString("D2"));
                    doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = DoubleNormalSprite(increaseIndexValue);
                    TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, false);
                    numberText.color = Color.black;
                    betText.text = "";
                    totalBetAmount -= doubleBet[increaseIndexValue];
                    totalAmount += doubleBet[increaseIndexValue];
                    doublePlayAmount -= doubleBet[increaseIndexValue];
                    if (Receiver.isWindow)
                    {
                        Transform singleDubleDetails = doubleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                        TextMeshProUGUI whiteDottedSingleDoubleUp = singleDubleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                        TextMeshProUGUI yellowDottedSingleDoubleDown = singleDubleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                        whiteDottedSingleDoubleUp.text = "Play: ";
                        yellowDottedSingleDoubleDown.text = "";
                        doubleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                    }
                    else
                    {
                        doubleTotalAmountText.text = doublePlayAmount.ToString();
                    }
                    doubleBet[increaseIndexValue] = 0;
                    currentTotalAmount -= doubleBet[increaseIndexValue];
                }
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
                RefreshDoubleLeftAndDown();
                return;
            }
            // The row needs balance for ten chips at once: a 50 chip requires at least 500.
            if (totalAmount < 10 * currentCoinValue)
            {
                lowBalancePanel.SetActive(true);
                return;
            }
            // valueCheck turns true as soon as one of the ten cells is below the minimum; the row
            // is then refused only when the chip is also below it. The single & evaluates both
            // sides but gives the same result as && here.
            bool valueCheck = false;
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i + Value;
                if (doubleBet[increaseIndexValue] < doubleBetMin)
                {
                    valueCheck = true;
                    break;
                }
                else
                {
                    valueCheck = false;
                }
            }
            if (currentCoinValue < doubleBetMin & valueCheck)
            {
                MinBetText.text = "Minimum Bet is " + doubleBetMin;
                MinBetPannel.SetActive(true);
                return;
            }
            // A single cell that would pass the maximum refuses the whole row, so a row is never
            // staged partly.
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i + Value;
                if (doubleBet[increaseIndexValue] + currentCoinValue > doubleBetMax)
                {
                    limitReach = true;
                    break;
                }
                else
                {
                    limitReach = false;
                }
            }
            if (limitReach)
            {
                limitReachedPanel.SetActive(true);
                Debug.Log("Limit Reached.");
                return;
            }
            currentTotalAmount = 0;
            betSound.Play();
            increaseIndexValue = 0;   
            // Each of the ten cells follows the same add path as a single click, including the
            // dictionary key in two-digit form.
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i + Value;
                doubleBet[increaseIndexValue] = doubleBet[increaseIndexValue] + currentCoinValue;
                if (doubleBetDetails.ContainsKey(increaseIndexValue.ToString("D2")))
                {
                    doubleBetDetails[increaseIndexValue.ToString("D2")] = doubleBet[increaseIndexValue];
                    doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = doubleBet[increaseIndexValue].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    doublePlayAmount += currentCoinValue;
                }
                else
                {
                    doubleBetDetails.Add(increaseIndexValue.ToString("D2"), currentCoinValue);
                    doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = doubleBet[increaseIndexValue].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    doublePlayAmount += currentCoinValue;
                }
                if (Receiver.isWindow)
                {
                    Transform singleDubleDetails = doubleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedSingleDoubleUp = singleDubleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedSingleDoubleDown = singleDubleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedSingleDoubleUp.text = "Play: " + doubleBet[increaseIndexValue];
                    yellowDottedSingleDoubleDown.text = (doubleBet[increaseIndexValue] * 90).ToString();
                    doubleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else
                {
                    doubleTotalAmountText.text = doublePlayAmount.ToString();
                }
                currentTotalAmount += doubleBet[increaseIndexValue];
            }
            totalBetAmountText.text = totalBetAmount.ToString();
            totalAmountText.text = totalAmount.ToString("F2");
            RefreshDoubleLeftAndDown();
        }
    }

    /// <summary>
    /// Refunds a whole double column: Value is the column digit 0–9 and the cells are Value,
    /// Value+10, … Value+90.
    /// </summary>
    public void DoubleBetDownRightClick(int Value)
    {
        if (isUserAlreadyBet == true)
        {
            currentTotalAmount = 0;
            increaseIndexValue = Value;
            for (int i = 0; i < 10; i++)
            {
                betSound.Play();
                doubleBetDetails.Remove(increaseIndexValue.ToString("D2"));
                doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = DoubleNormalSprite(increaseIndexValue);
                TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, false);
                numberText.color = Color.black;
                betText.text = "";
                totalBetAmount -= doubleBet[increaseIndexValue];
                totalAmount += doubleBet[increaseIndexValue];
                doublePlayAmount -= doubleBet[increaseIndexValue];
                if (Receiver.isWindow)
                {
                    Transform singleDubleDetails = doubleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedSingleDoubleUp = singleDubleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedSingleDoubleDown = singleDubleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedSingleDoubleUp.text = "Play: ";
                    yellowDottedSingleDoubleDown.text = "";
                    currentTotalAmount -= doubleBet[increaseIndexValue];
                    doubleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else if(doublePlayAmount != 0)
                {
                    doubleTotalAmountText.text = doublePlayAmount.ToString();
                }
                else
                {
                    doubleTotalAmountText.text = ""; 
                }
                doubleBet[increaseIndexValue] = 0;
                increaseIndexValue = increaseIndexValue + 10;
            }
            totalBetAmountText.text = totalBetAmount.ToString();
            totalAmountText.text = totalAmount.ToString("F2");
            RefreshDoubleLeftAndDown();
        }
    }
    /// <summary>
    /// Column version of DoubleBetLeft: the same checks and add or remove paths, stepping the index
    /// by 10 instead of 1.
    /// </summary>
    public void DoubleBetDown(int Value)
    {
        if (isUserAlreadyBet == true)
        {
            if (isRemove || Input.GetMouseButtonDown(1))
            {
                currentTotalAmount = 0;
                increaseIndexValue = Value;
                for (int i = 0; i < 10; i++)
                {
                    betSound.Play();
                    doubleBetDetails.Remove(increaseIndexValue.ToString("D2"));
                    doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = DoubleNormalSprite(increaseIndexValue);
                    TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, false);
                    numberText.color = Color.black;
                    betText.text = "";
                    totalBetAmount -= doubleBet[increaseIndexValue];
                    totalAmount += doubleBet[increaseIndexValue];
                    doublePlayAmount -= doubleBet[increaseIndexValue];
                    if (Receiver.isWindow)
                    {
                        Transform singleDubleDetails = doubleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                        TextMeshProUGUI whiteDottedSingleDoubleUp = singleDubleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                        TextMeshProUGUI yellowDottedSingleDoubleDown = singleDubleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                        whiteDottedSingleDoubleUp.text = "Play: ";
                        yellowDottedSingleDoubleDown.text = "";
                        currentTotalAmount -= doubleBet[increaseIndexValue];
                        doubleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                    }
                    else
                    {
                        doubleTotalAmountText.text = doublePlayAmount.ToString();
                    }
                    doubleBet[increaseIndexValue] = 0;
                    increaseIndexValue = increaseIndexValue + 10;
                }
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
                RefreshDoubleLeftAndDown();
                return;
            }
            if (totalAmount < 10 * currentCoinValue)
            {
                lowBalancePanel.SetActive(true);
                return;
            }
            // Both check loops restart from Value because the first one leaves increaseIndexValue
            // pointing wherever it stopped.
            increaseIndexValue = Value;
            bool valueCheck = false;
            for (int i = 0; i < 10; i++)
            {
                if (doubleBet[increaseIndexValue] < doubleBetMin)
                {
                    valueCheck = true;
                    break;
                }
                else
                {
                    valueCheck = false;
                    increaseIndexValue = increaseIndexValue + 10;
                }
            }
            if (currentCoinValue < doubleBetMin & valueCheck)
            {
                MinBetText.text = "Minimum Bet is " + doubleBetMin;
                MinBetPannel.SetActive(true);
                return;
            }
            increaseIndexValue = Value;
            for (int i = 0; i < 10; i++)
            {
                if ((doubleBet[increaseIndexValue] + currentCoinValue) > doubleBetMax)
                {
                    limitReach = true;
                    break;
                }
                else
                {
                    limitReach = false;
                    increaseIndexValue = increaseIndexValue + 10;
                }
            }
            if (limitReach)
            {
                limitReachedPanel.SetActive(true);
                Debug.Log("Limit Reached.");
                return;
            }
            currentTotalAmount = 0;   
            increaseIndexValue = Value;
            for (int i = 0; i < 10; i++)
            {
                betSound.Play();
                doubleBet[increaseIndexValue] = doubleBet[increaseIndexValue] + currentCoinValue;
                if (doubleBetDetails.ContainsKey(increaseIndexValue.ToString("D2")))
                {
                    doubleBetDetails[increaseIndexValue.ToString("D2")] = doubleBet[increaseIndexValue];
                    doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = doubleBet[increaseIndexValue].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    doublePlayAmount += currentCoinValue;
                }
                else
                {
                    doubleBetDetails.Add(increaseIndexValue.ToString("D2"), currentCoinValue);
                    doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = doubleBet[increaseIndexValue].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    doublePlayAmount += currentCoinValue;
                }
                if (Receiver.isWindow)
                {
                    Transform singleDubleDetails = doubleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedSingleDoubleUp = singleDubleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedSingleDoubleDown = singleDubleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedSingleDoubleUp.text = "Play: " + doubleBet[increaseIndexValue];
                    yellowDottedSingleDoubleDown.text = (doubleBet[increaseIndexValue] * 90).ToString();
                    currentTotalAmount += doubleBet[increaseIndexValue];
                    doubleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else
                {
                    doubleTotalAmountText.text = doublePlayAmount.ToString();
                }
                increaseIndexValue = increaseIndexValue + 10;
            }
            totalBetAmountText.text = totalBetAmount.ToString();
            totalAmountText.text = totalAmount.ToString("F2");
            RefreshDoubleLeftAndDown();
        }
    }
    /// <summary>
    /// Only in window mode: row i shows the sum of doubleBet[10i … 10i+9] and column i the sum of
    /// doubleBet[i], [i+10] … [i+90]; stakes of 20 on 34 and 10 on 37 show row 3 as 30, column 4 as
    /// 20 and column 7 as 10.
    /// </summary>
    public void RefreshDoubleLeftAndDown()
    {
        if (Receiver.isWindow)
        {
            currentTotalAmount = 0;
            increaseIndexValue = 0;
            for (int i = 0; i < 10; i++)
            {
                int j = 0;
                for (j = 0; j < 10; j++)
                {
                    increaseIndexValue = j + (i * 10);
                    currentTotalAmount += doubleBet[increaseIndexValue];
                }
                doubleBetLeftButtons[i].text = currentTotalAmount.ToString();
                currentTotalAmount = 0;
            }
            currentTotalAmount = 0;   
            increaseIndexValue = 0;
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i;
                int j = 0;
                for (j = 0; j < 10; j++)
                {
                    currentTotalAmount += doubleBet[increaseIndexValue];
                    increaseIndexValue = increaseIndexValue + 10;
                }
                doubleBetDownButtons[i].text = currentTotalAmount.ToString();
                currentTotalAmount = 0;
            }
        }
    }
    /// <summary>
    /// Refunds a triple row on the current page; Value is the row's first slot (0, 10, … 90) and
    /// each slot's key is page·100 + slot, so page 2 row 30 slot 4 removes key "234".
    /// </summary>
    public void TripleBetRightRightClick(int Value)
    {
        if (isUserAlreadyBet == true)
        {
            currentTotalAmount = 0;  
            betSound.Play();
            increaseIndexValue = 0;   
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i + Value;
                if (tripleBetIndex != 0)
                {
                    TripleStoreBetIndex = (tripleBetIndex * 100) + i + Value;
                }
                else
                {
                    TripleStoreBetIndex = i + Value;
                }
                tripleBetDetails.Remove(TripleStoreBetIndex.ToString("D3"));
                tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = TripleNormalSprite(increaseIndexValue);
                TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, false);
                numberText.color = Color.black;
                betText.text = "";
                totalBetAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                totalAmount += tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                triplePlayAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                if (Receiver.isWindow)
                {
                    Transform tripleDetails = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedTripleUp = tripleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedTripleDown = tripleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedTripleUp.text = "Play: ";
                    yellowDottedTripleDown.text = "";
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                    currentTotalAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                }
                else if (triplePlayAmount != 0)
                {
                    tripleTotalAmountText.text = triplePlayAmount.ToString();
                }
                else
                {
                    tripleTotalAmountText.text = "";
                }

                tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] = 0;
            }
            totalBetAmountText.text = totalBetAmount.ToString();
            totalAmountText.text = totalAmount.ToString("F2");
            RefreshTripleRightAndDown();
           
            if (TripleAmountCheckGreenHigiLight())
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
            }
            else
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
            }
        }
    }
    /// <summary>
    /// Adds the chip to ten triple slots of a row on the current page, or refunds them in remove
    /// mode or on a right-button press; checks and keys follow the same rules as the double row.
    /// </summary>
    public void TripleBetRight(int Value)
    {
        if (isUserAlreadyBet == true)
        {
            if (isRemove || Input.GetMouseButtonDown(1))
            {
                currentTotalAmount = 0;
                betSound.Play();
                increaseIndexValue = 0;   
                for (int i = 0; i < 10; i++)
                {
                    increaseIndexValue = i + Value;
                    if (tripleBetIndex != 0)
                    {
                        TripleStoreBetIndex = (tripleBetIndex * 100) + i + Value;
                    }
                    else
                    {
                        TripleStoreBetIndex = i + Value;
                    }
                    Debug.Log("Remove increaseIndexValue : " + increaseIndexValue.ToString());
                    tripleBetDetails.Remove(TripleStoreBetIndex.ToString("D3"));
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = TripleNormalSprite(increaseIndexValue);
                    TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, false);
                    numberText.color = Color.black;
                    betText.text = "";
                    totalBetAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    totalAmount += tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    triplePlayAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    if (Receiver.isWindow)
                    {
                        Transform tripleDetails = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                        TextMeshProUGUI whiteDottedTripleUp = tripleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                        TextMeshProUGUI yellowDottedTripleDown = tripleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                        whiteDottedTripleUp.text = "Play: " + tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                        yellowDottedTripleDown.text = "";
                        tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                        currentTotalAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    }
                    else
                    {
                        tripleTotalAmountText.text = triplePlayAmount.ToString();
                    }
                    tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] = 0;
                }
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
                RefreshTripleRightAndDown();
               
                if (TripleAmountCheckGreenHigiLight())
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
                }
                else
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
                }
                return;
            }
            // Ten chips must fit in the balance: a 20 chip needs at least 200.
            if (totalAmount < 10 * currentCoinValue)
            {
                lowBalancePanel.SetActive(true);
                return;
            }
            bool valueCheck = false;
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i + Value;
                if (tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] < TripleBetMin)
                {
                    valueCheck = true;
                    break;
                }
                else
                {
                    valueCheck = false;
                }
            }
            if (currentCoinValue < TripleBetMin & valueCheck)
            {
                MinBetText.text = "Minimum Bet is " + TripleBetMin;
                MinBetPannel.SetActive(true);
                return;
            }
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i + Value;
                if (tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] + currentCoinValue > TripleBetMax)
                {
                    limitReach = true;
                    break;
                }
                else
                {
                    limitReach = false;
                }
            }
            if (limitReach)
            {
                limitReachedPanel.SetActive(true);
                Debug.Log("Limit Reached.");
                return;
            }
            Debug.Log("tripleBetIndex : " + tripleBetIndex.ToString());
            currentTotalAmount = 0;
            betSound.Play();
            increaseIndexValue = 0;
            TripleStoreBetIndex = 0;
            // Slots are indexed within the page while dictionary keys use the full number, so both
            // indices are computed for each of the ten cells.
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i + Value;
                if (tripleBetIndex != 0)
                {
                    TripleStoreBetIndex = (tripleBetIndex * 100) + i + Value;
                }
                else
                {
                    TripleStoreBetIndex = i + Value;
                }
                print("TripleBetIndex : " + TripleStoreBetIndex.ToString());
                tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] = tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] + currentCoinValue;
                if (tripleBetDetails.ContainsKey(TripleStoreBetIndex.ToString("D3")))
                {
                    tripleBetDetails[TripleStoreBetIndex.ToString("D3")] = tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    triplePlayAmount += currentCoinValue;
                }
                else
                {
                    tripleBetDetails.Add(TripleStoreBetIndex.ToString("D3"), currentCoinValue);
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    triplePlayAmount += currentCoinValue;
                }
                if (Receiver.isWindow)
                {
                    Transform tripleDetails = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedTripleUp = tripleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedTripleDown = tripleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedTripleUp.text = "Play: " + tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    yellowDottedTripleDown.text = (tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] * 900).ToString();
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else
                {
                    tripleTotalAmountText.text = triplePlayAmount.ToString();
                }                
            }
            totalBetAmountText.text = totalBetAmount.ToString();
            totalAmountText.text = totalAmount.ToString("F2");
            RefreshTripleRightAndDown();
            if (TripleAmountCheckGreenHigiLight())
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
            }
            else
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
            }
        }
    }
    /// <summary>
    /// Refunds a triple column on the current page: Value is the column digit and the slots are
    /// Value, Value+10, … Value+90, keyed as page·100 + slot.
    /// </summary>
    public void TripleBetDownRightClick(int Value)
    {
        if (isUserAlreadyBet == true)
        {
            currentTotalAmount = 0;
            betSound.Play();
            increaseIndexValue = Value;
            for (int i = 0; i < 10; i++)
            {
                if (tripleBetIndex != 0)
                {
                    TripleStoreBetIndex = (tripleBetIndex * 100) + increaseIndexValue;
                }
                else
                {
                    TripleStoreBetIndex = increaseIndexValue;
                }
                tripleBetDetails.Remove(TripleStoreBetIndex.ToString("D3"));
                tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = TripleNormalSprite(increaseIndexValue);
                TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, false);
                numberText.color = Color.black;
                betText.text = "";
                totalBetAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                totalAmount += tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                triplePlayAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                if (Receiver.isWindow)
                {
                    Transform tripleDetails = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedTripleUp = tripleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedTripleDown = tripleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedTripleUp.text = "Play: ";
                    yellowDottedTripleDown.text = "";
                    currentTotalAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else if (triplePlayAmount != 0)
                {
                    tripleTotalAmountText.text = triplePlayAmount.ToString();
                }
                else
                {
                    tripleTotalAmountText.text = "";
                }
                tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] = 0;
                increaseIndexValue = increaseIndexValue + 10;
            }
            // The column label is written from currentTotalAmount here; in window mode
            // RefreshTripleRightAndDown then rewrites every label from the stakes.
            tripleBetDownButtons[Value].text = currentTotalAmount.ToString();
            totalBetAmountText.text = totalBetAmount.ToString();
            totalAmountText.text = totalAmount.ToString("F2");
            RefreshTripleRightAndDown();
           
            if (TripleAmountCheckGreenHigiLight())
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
            }
            else
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
            }
        }
    }
    /// <summary>
    /// Column version of TripleBetRight for the current page, stepping the slot by 10 for each of
    /// the ten cells.
    /// </summary>
    public void TripleBetDown(int Value)
    {
        if (isUserAlreadyBet == true)
        {
            if (isRemove || Input.GetMouseButtonDown(1))
            {
                currentTotalAmount = 0;
                betSound.Play();
                increaseIndexValue = Value;
                for (int i = 0; i < 10; i++)
                {
                    if (tripleBetIndex != 0)
                    {
                        TripleStoreBetIndex = (tripleBetIndex * 100) + increaseIndexValue;
                    }
                    else
                    {
                        TripleStoreBetIndex = increaseIndexValue;
                    }
                    tripleBetDetails.Remove(TripleStoreBetIndex.ToString("D3"));
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = TripleNormalSprite(increaseIndexValue);
                    TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, false);
                    numberText.color = Color.black;
                    betText.text = "";
                    totalBetAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    totalAmount += tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    triplePlayAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    if (Receiver.isWindow)
                    {
                        Transform tripleDetails = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                        TextMeshProUGUI whiteDottedTripleUp = tripleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                        TextMeshProUGUI yellowDottedTripleDown = tripleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                        whiteDottedTripleUp.text = "Play: ";
                        yellowDottedTripleDown.text = "";
                        currentTotalAmount -= tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                        tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                    }
                    else
                    {
                        tripleTotalAmountText.text = triplePlayAmount.ToString();
                    }
                    tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] = 0;
                    increaseIndexValue = increaseIndexValue + 10;
                }
                tripleBetDownButtons[Value].text = currentTotalAmount.ToString();
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmountText.text = totalAmount.ToString("F2");
                RefreshTripleRightAndDown();
               
                if (TripleAmountCheckGreenHigiLight())
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
                }
                else
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
                }
                return;
            }
            if (totalAmount < 10 * currentCoinValue)
            {
                lowBalancePanel.SetActive(true);
                return;
            }
            bool valueCheck = false;
            increaseIndexValue = Value;
            for (int i = 0; i < 10; i++)
            {
                if (tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] < TripleBetMin)
                {
                    valueCheck = true;
                    break;
                }
                else
                {
                    valueCheck = false;
                    increaseIndexValue = increaseIndexValue + 10;
                }
            }
            if (currentCoinValue < TripleBetMin & valueCheck)
            {
                MinBetText.text = "Minimum Bet is " + TripleBetMin;
                MinBetPannel.SetActive(true);
                return;
            }
            increaseIndexValue = Value;
            for (int i = 0; i < 10; i++)
            {
                if ((tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] + currentCoinValue) > TripleBetMax)
                {
                    limitReach = true;
                    break;
                }
                else
                {
                    limitReach = false;
                    increaseIndexValue = increaseIndexValue + 10;
                }
            }
            if (limitReach)
            {
                limitReachedPanel.SetActive(true);
                Debug.Log("Limit Reached.");
                return;
            }
            currentTotalAmount = 0;   
            betSound.Play();
            increaseIndexValue = Value;
            for (int i = 0; i < 10; i++)
            {
                if (tripleBetIndex != 0)
                {
                    TripleStoreBetIndex = (tripleBetIndex * 100)+ increaseIndexValue;
                }
                else
                {
                    TripleStoreBetIndex = increaseIndexValue;
                }
                print("TripleStoreBetIndex : " + TripleStoreBetIndex.ToString());
                tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] = tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] + currentCoinValue;
                if (tripleBetDetails.ContainsKey(TripleStoreBetIndex.ToString("D3")))
                {
                    tripleBetDetails[TripleStoreBetIndex.ToString("D3")] = tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    triplePlayAmount += currentCoinValue;
                }
                else
                {
                    tripleBetDetails.Add(TripleStoreBetIndex.ToString("D3"), currentCoinValue);
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                    TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(numberText, true);
                    numberText.color = Color.white;
                    betText.text = tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue].ToString();
                    totalBetAmount += currentCoinValue;
                    totalAmount -= currentCoinValue;
                    triplePlayAmount += currentCoinValue;
                }
                if (Receiver.isWindow)
                {
                    Transform tripleDetails = tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                    TextMeshProUGUI whiteDottedTripleUp = tripleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI yellowDottedTripleDown = tripleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                    whiteDottedTripleUp.text = "Play: " + tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    yellowDottedTripleDown.text = (tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue] * 900).ToString();
                    currentTotalAmount += tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    tripleBetObjects[tripleBetIndex].tripleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
                }
                else
                {
                    tripleTotalAmountText.text = triplePlayAmount.ToString();
                }
                increaseIndexValue = increaseIndexValue + 10;
            }
            tripleBetDownButtons[Value].text = currentTotalAmount.ToString();
            totalBetAmountText.text = totalBetAmount.ToString();
            totalAmountText.text = totalAmount.ToString("F2");
            RefreshTripleRightAndDown();
            if (TripleAmountCheckGreenHigiLight())
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
            }
            else
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
            }
        }
    }
    /// <summary>
    /// In window mode, empties all row and column labels and refills them with sums over the
    /// current page only: row i sums slots 10i to 10i+9, column i sums slots i, i+10 … i+90.
    /// </summary>
    public void RefreshTripleRightAndDown()
    {
        if (Receiver.isWindow)
        {
            foreach (TextMeshProUGUI text in tripleBetRightButtons)
            {
                text.text = "";
            }
            foreach (TextMeshProUGUI text in tripleBetDownButtons)
            {
                text.text = "";
            }
            currentTotalAmount = 0;
            increaseIndexValue = 0;
            for (int i = 0; i < 10; i++)
            {
                int j = 0;
                for (j = 0; j < 10; j++)
                {
                    increaseIndexValue = j + (i * 10);
                    currentTotalAmount += tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                }
                tripleBetRightButtons[i].text = currentTotalAmount.ToString();
                currentTotalAmount = 0;
            }
            currentTotalAmount = 0;   
            increaseIndexValue = 0;
            for (int i = 0; i < 10; i++)
            {
                increaseIndexValue = i;
                int j = 0;
                for (j = 0; j < 10; j++)
                {
                    currentTotalAmount += tripleBet[tripleBetIndex].tripleBetList[increaseIndexValue];
                    increaseIndexValue = increaseIndexValue + 10;
                }
                tripleBetDownButtons[i].text = currentTotalAmount.ToString();
                currentTotalAmount = 0;
            }
        }
    }
    /// <summary>
    /// Holds the result of the last page check; TripleAmountCheckGreenHigiLight sets it before
    /// returning it.
    /// </summary>
    bool hasPageBet = false;
    /// <summary>
    /// Scans the 100 slots of the current page and returns true at the first nonzero stake, false
    /// when all are zero; the page's list needs at least 100 entries.
    /// </summary>
    bool TripleAmountCheckGreenHigiLight()
    {
        // true when the current triple page holds any bet (green highlight)
        for (int i = 0; i < 100; i++)
        {
            if (tripleBet[tripleBetIndex].tripleBetList[i] != 0)
            {
                hasPageBet = true;
                break;
            }
            else
            {
                hasPageBet = false;
            }
        }
        return hasPageBet;
    }
    /// <summary>
    /// Switches the shown triple page: the old page's tab is set from its own stakes, its page
    /// object is hidden unless the same page is chosen again, then the new page is shown and the
    /// totals are rebuilt for it.
    /// </summary>
    public void TripleIndexSelect(int index)
    {
        if (isUserAlreadyBet == true)
        {
            print("index :" + index + "tripleBetIndex" + tripleBetIndex);
            if (TripleAmountCheckGreenHigiLight())
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
            }
            else
            {
                tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
            }
            if (tripleBetIndex != index)
            {
                tripleBetImages[tripleBetIndex].SetActive(false);
            }
            tripleBetIndex = index;
            tripleBetImages[tripleBetIndex].SetActive(true);
            // Outside window mode the new page's tab is also set from its stakes right away.
            if (Receiver.isWindow == false)
            {
                if (TripleAmountCheckGreenHigiLight())
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
                }
                else
                {
                    tripleHightlightList[tripleBetIndex].sprite = tripleNormalSprite[tripleBetIndex];
                }
            }
            RefreshTripleRightAndDown();
        }
    }
    /// <summary>
    /// Refunds every double stake and resets the double grid; the refund sums the dictionary
    /// values, so they must match doubleBet for the balance to come out right.
    /// </summary>
    public void DoubleClearBet()
    {
        if (isUserAlreadyBet == true)
        {
            buttonSound.Play();
            // Trace: entries "07" = 20 and "45" = 30 give balance +50 and staged total −50.
            foreach (KeyValuePair<string, int> pair in doubleBetDetails)
            {
                totalAmount = totalAmount + pair.Value;
                totalBetAmount = totalBetAmount - pair.Value;
            }
            totalAmountText.text = totalAmount.ToString("F2");
            totalBetAmountText.text = totalBetAmount.ToString();

            doubleBetDetails.Clear();
            for (int i = 0; i < doubleBet.Count; i++)
            {
                doubleBet[i] = 0;
                TextMeshProUGUI numberText = doubleGameObjects[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = doubleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, false);
                numberText.color = Color.black;
                betText.text = "";
            }

            for (int j = 0; j < 10; j++)
            {
                for (int k = 0; k < 10; k++)
                {
                    if ((j + k) % 2 == 0)
                    {
                        int num = j * 10 + k;
                        doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite1;
                    }
                    else
                    {
                        int num = j * 10 + k;
                        doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite2;
                    }
                }
            }
            foreach (TextMeshProUGUI t in doubleBetLeftButtons)
            {
                t.text = "";
            }
            foreach (TextMeshProUGUI t in doubleBetDownButtons)
            {
                t.text = "";
            }

            if (Receiver.isWindow)
            {
                foreach (GameObject t in doubleGameObjects)
                {
                    t.gameObject.GetComponent<EventTrigger>().enabled = false;
                    t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
                }
            }
            doublePlayAmount = 0;
        }
    }
    /// <summary>
    /// Refunds and clears only the current triple page; other pages keep their stakes.
    /// </summary>
    public void TripleClearBet()
    {
        if (isUserAlreadyBet == true)
        {
            buttonSound.Play();
            for (int i = 0; i < tripleBet[tripleBetIndex].tripleBetList.Count; i++)
            {
                int pageStart = tripleBetIndex * 100;
                int tripleNumber = i + pageStart;
                // Keys are rebuilt from the slot, so page 4 slot 7 looks up "407".
                string key = tripleNumber.ToString("D3");
                if (tripleBetDetails.ContainsKey(key))
                {
                    totalAmount = totalAmount + tripleBetDetails[key];
                    totalBetAmount = totalBetAmount - tripleBetDetails[key];
                    triplePlayAmount -= tripleBetDetails[key];
                    tripleBetDetails.Remove(key);

                    print("Random getBetName :  " + key);
                    print("is Removed");
                }

            }
            totalAmountText.text = totalAmount.ToString("F2");
            totalBetAmountText.text = totalBetAmount.ToString();
            for (int i = 0; i < tripleBet[tripleBetIndex].tripleBetList.Count; i++)
            {
                tripleBet[tripleBetIndex].tripleBetList[i] = 0;
                tripleBetObjects[tripleBetIndex].tripleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "";

                TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, false);
                numberText.color = Color.black;
                betText.text = "";
            }
            for (int i = 0; i < tripleBetObjects[tripleBetIndex].tripleGameObjects.Count; i++)
            {
                // Slot indices go through TripleNormalSprite, which only uses the last two digits,
                // so the restored look matches GridCreate's.
                tripleBetObjects[tripleBetIndex].tripleGameObjects[i].GetComponent<Image>().sprite = TripleNormalSprite(i);
            }
            foreach (TextMeshProUGUI t in tripleBetRightButtons)
            {
                t.text = "";
            }
            foreach (TextMeshProUGUI t in tripleBetDownButtons)
            {
                t.text = "";
            }

            if (Receiver.isWindow)
            {
                for (int i = 0; i < tripleBetObjects.Count; i++)
                {
                    foreach (GameObject t in tripleBetObjects[i].tripleGameObjects)
                    {
                        t.gameObject.GetComponent<EventTrigger>().enabled = false;
                        t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
                    }
                }
            }

        }
    }
    /// <summary>
    /// Draws count distinct integers from min to max inclusive by rejection: each draw repeats
    /// until it is not among the results so far. Asking for more than the range holds throws
    /// ArgumentException; 0 to 99 allows up to 100, and a count of 0 returns an empty array.
    /// </summary>
    private static int[] GenerateUniqueRandomNumbers(System.Random random, int min, int max, int count)
    {
        if (count > max - min + 1)
        {
            throw new ArgumentException("Count must be less than or equal to the range of numbers");
        }

        int[] result = new int[count];

        for (int i = 0; i < count; i++)
        {
            // Next's upper bound is exclusive, hence max + 1.
            int randomNumber = random.Next(min, max + 1);

            while (Array.IndexOf(result, randomNumber, 0, i) >= 0)
            {
                randomNumber = random.Next(min, max + 1);
            }

            result[i] = randomNumber;
        }

        return result;
    }
    int RandomBetTotal;
    int rnum;
    /// <summary>
    /// Replaces all double stakes with one chip on each of number distinct random cells. The
    /// minimum and maximum are checked against the chip alone, and the balance against number ×
    /// chip, e.g. 10 cells of 20 need 200.
    /// </summary>
    public void DoubleRandomNumberClick(int number)
    {
        Debug.Log("Number --->" + number);
        if (!isUserAlreadyBet)
            return;
        if (currentCoinValue < doubleBetMin)
        {
            MinBetText.text = "Minimum Bet is " + doubleBetMin;
            MinBetPannel.SetActive(true);
            return;
        }

        RandomBetTotal = number * currentCoinValue;
        if (totalAmount < RandomBetTotal)
        {
            lowBalancePanel.SetActive(true);
            return;
        }

        limitReach = false;
        if (currentCoinValue > doubleBetMax)
        {
            limitReachedPanel.SetActive(true);
            return;
        }

        // DoubleClearBet refunds the current double stakes before the random ones are staged, so
        // only the new cells remain.
        DoubleClearBet();
        Dictionary<int, int> tempDic = new Dictionary<int, int>();
        int[] randomNumbers = GenerateUniqueRandomNumbers(new System.Random(), 0, 99, number);
        for (int i = 0; i < randomNumbers.Length; i++)
        {
            tempDic.Add(randomNumbers[i], currentCoinValue);
        }

        if (limitReach)
        {
            limitReachedPanel.SetActive(true);
            return;
        }

        foreach (var key in tempDic.Keys)
        {
            listOfKeys.Add(key);
        }

        increaseIndexValue = 0;
        // After DoubleClearBet the dictionary is empty and the numbers are distinct, so each cell
        // takes the new-key branch and ends with exactly one chip.
        for (int i = 0; i < tempDic.Count; i++)
        {
            increaseIndexValue = listOfKeys[i];
            doubleBet[increaseIndexValue] = doubleBet[increaseIndexValue] + tempDic[increaseIndexValue];
            if (doubleBetDetails.ContainsKey(increaseIndexValue.ToString("D2")))
            {
                doubleBetDetails[increaseIndexValue.ToString("D2")] = doubleBet[increaseIndexValue];
                doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, true);
                numberText.color = Color.white;
                betText.text = doubleBet[increaseIndexValue].ToString();
                totalBetAmount += tempDic[increaseIndexValue];
                totalAmount -= doubleBet[increaseIndexValue];
                doublePlayAmount += tempDic[increaseIndexValue];
            }
            else
            {
                doubleBetDetails.Add(increaseIndexValue.ToString("D2"), doubleBet[increaseIndexValue]);
                doubleGameObjects[increaseIndexValue].GetComponent<Image>().sprite = betHighlightSprite;
                TextMeshProUGUI numberText = doubleGameObjects[increaseIndexValue].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = doubleGameObjects[increaseIndexValue].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, true);
                numberText.color = Color.white;
                betText.text = doubleBet[increaseIndexValue].ToString();
                totalBetAmount += tempDic[increaseIndexValue];
                totalAmount -= currentCoinValue;
                doublePlayAmount += tempDic[increaseIndexValue];
            }
            Debug.Log(increaseIndexValue.ToString() + "    " + doubleBetDetails[increaseIndexValue.ToString("D2")]);
            if (Receiver.isWindow)
            {
                Transform singleDubleDetails = doubleGameObjects[increaseIndexValue].transform.GetChild(2).transform;
                TextMeshProUGUI whiteDottedSingleDoubleUp = singleDubleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI yellowDottedSingleDoubleDown = singleDubleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                whiteDottedSingleDoubleUp.text = "Play: " + doubleBet[increaseIndexValue];
                yellowDottedSingleDoubleDown.text = (doubleBet[increaseIndexValue] * 90).ToString();
                doubleGameObjects[increaseIndexValue].gameObject.GetComponent<EventTrigger>().enabled = false;
            }
            currentTotalAmount = currentTotalAmount + doubleBet[increaseIndexValue];
        }
        totalBetAmountText.text = totalBetAmount.ToString();
        totalAmountText.text = totalAmount.ToString("F2");
        if (Receiver.isWindow == false)
        {
            doubleTotalAmountText.text = doublePlayAmount.ToString();
        }
        listOfKeys.Clear();
        tempDic.Clear();
        RefreshDoubleLeftAndDown();
    }
    /// <summary>
    /// Current-page triple version of DoubleRandomNumberClick: clears the page, then stakes one
    /// chip on each of number distinct random slots, keyed by page·100 + slot.
    /// </summary>
    public void TripleeRandomNumberClick(int number)
    {
        if (!isUserAlreadyBet)
            return;
        if (currentCoinValue < TripleBetMin)
        {
            MinBetText.text = "Minimum Bet is " + TripleBetMin;
            MinBetPannel.SetActive(true);
            return;
        }
        RandomBetTotal = number * currentCoinValue;
        if (totalAmount < RandomBetTotal)
        {
            lowBalancePanel.SetActive(true);
            return;
        }
        limitReach = false;
        if (currentCoinValue > TripleBetMax)
        {
            print("1");
            limitReachedPanel.SetActive(true);
            return;
        }
        rnum = 0;
        TripleClearBet();
        Dictionary<int, int> tempDic = new Dictionary<int, int>();
        int[] randomNumbers = GenerateUniqueRandomNumbers(new System.Random(), 0, 99, number);
        for (int i = 0; i < randomNumbers.Length; i++)
        {
            int pageStart = tripleBetIndex * 100;
            if (tripleBetIndex != 0)
            {
                rnum = randomNumbers[i] + pageStart;
                tempDic.Add(rnum, currentCoinValue);
            }
            else
            {
                tempDic.Add(randomNumbers[i], currentCoinValue);
            }

        }
        // With number 99, the page's first number (page·100) is added as an extra key after the
        // random draws.
        if (number == 99)
        {
            int pageStart = tripleBetIndex * 100;
            if (tripleBetIndex != 0)
            {
                rnum = pageStart;
                tempDic.Add(rnum, currentCoinValue);
            }
            else
            {
                tempDic.Add(0, currentCoinValue);
            }
        }
        if (limitReach)
        {
            limitReachedPanel.SetActive(true);
            return;
        }

        foreach (var key in tempDic.Keys)
        {
            listOfKeys.Add(key);
        }

        increaseIndexValue = 0;
        for (int i = 0; i < tempDic.Count; i++)
        {
            int pageStart = tripleBetIndex * 100;
            increaseIndexValue = listOfKeys[i];
            // Keys hold full numbers and slots are page-relative: on page 4, key 437 becomes slot
            // 37.
            int cellIndex = increaseIndexValue - pageStart;
            tripleBet[tripleBetIndex].tripleBetList[cellIndex] = tripleBet[tripleBetIndex].tripleBetList[cellIndex] + tempDic[increaseIndexValue];
            if (tripleBetDetails.ContainsKey(increaseIndexValue.ToString("D3")))
            {
                tripleBetDetails[increaseIndexValue.ToString("D3")] = tripleBet[tripleBetIndex].tripleBetList[cellIndex];
                tripleBetObjects[tripleBetIndex].tripleGameObjects[cellIndex].GetComponent<Image>().sprite = betHighlightSprite;
                TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[cellIndex].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[cellIndex].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, true);
                numberText.color = Color.white;
                betText.text = tripleBet[tripleBetIndex].tripleBetList[cellIndex].ToString();
                totalBetAmount += tempDic[increaseIndexValue];
                totalAmount -= tripleBet[tripleBetIndex].tripleBetList[cellIndex];
                triplePlayAmount += tempDic[increaseIndexValue];
            }
            else
            {
                tripleBetDetails.Add(increaseIndexValue.ToString("D3"), tripleBet[tripleBetIndex].tripleBetList[cellIndex]);
                tripleBetObjects[tripleBetIndex].tripleGameObjects[cellIndex].GetComponent<Image>().sprite = betHighlightSprite;
                TextMeshProUGUI numberText = tripleBetObjects[tripleBetIndex].tripleGameObjects[cellIndex].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI betText = tripleBetObjects[tripleBetIndex].tripleGameObjects[cellIndex].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(numberText, true);
                numberText.color = Color.white;
                betText.text = tripleBet[tripleBetIndex].tripleBetList[cellIndex].ToString();
                totalBetAmount += tempDic[increaseIndexValue];
                totalAmount -= tripleBet[tripleBetIndex].tripleBetList[cellIndex];
                triplePlayAmount += tempDic[increaseIndexValue];
            }
            if (Receiver.isWindow)
            {
                Transform tripleDetails = tripleBetObjects[tripleBetIndex].tripleGameObjects[cellIndex].transform.GetChild(2).transform;
                TextMeshProUGUI whiteDottedTripleUp = tripleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI yellowDottedTripleDown = tripleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                whiteDottedTripleUp.text = "Play: " + tripleBet[tripleBetIndex].tripleBetList[cellIndex];
                yellowDottedTripleDown.text = (tripleBet[tripleBetIndex].tripleBetList[cellIndex] * 900).ToString();
                tripleBetObjects[tripleBetIndex].tripleGameObjects[cellIndex].gameObject.GetComponent<EventTrigger>().enabled = false;
            }
            currentTotalAmount = currentTotalAmount + tripleBet[tripleBetIndex].tripleBetList[cellIndex];
            tripleHightlightList[tripleBetIndex].sprite = tripleHighlightSprite[tripleBetIndex];
        }
        foreach (KeyValuePair<string, int> pair in tripleBetDetails)
        {
            Debug.Log("Key: " + pair.Key + "Value: " + pair.Value);
        }
        totalBetAmountText.text = totalBetAmount.ToString();
        totalAmountText.text = totalAmount.ToString("F2");
        if (Receiver.isWindow == false)
        {
            tripleTotalAmountText.text = triplePlayAmount.ToString();
            totalBetAmountText.text = totalBetAmount.ToString();
            totalAmountText.text = totalAmount.ToString("F2");
        }
        listOfKeys.Clear();
        tempDic.Clear();
        RefreshTripleRightAndDown();
    }

    // Manual Play tap: submits like the server-timer bet event, but only while
    // betting is open and something is staged.
    public void PlayButton()
    {
        if (!isUserAlreadyBet)
            return;
        if (totalBetAmount <= 0)
        {
            // Player must bet before submitting.
            TripleChanceScanController scanCtrl = FindObjectOfType<TripleChanceScanController>();
            if (scanCtrl != null) scanCtrl.ShowScanMessage("Need To Bet First");
            return;
        }
        SendBetToServer();
    }

    public void SendBetToServer()
    {
        // Nothing staged -> nothing to send.
        if (totalBetAmount <= 0)
            return;
        // Betting closes as soon as a send starts, so further clicks are ignored until
        // OnBetAcceptedData or Start opens it again.
        isUserAlreadyBet = false;
        if (totalBetAmount != 0)
        {
            betCount++;
            isHandId = true;
        }
        else
        {
            isHandId = false;
        }
        // Header fields come from Globe at send time; the stakes come only from the three
        // dictionaries, not the per-cell lists.
        BetDetails.msg = "triple_timer_bet";
        BetDetails.total_bet = totalBetAmount;
        BetDetails.session_key = Globe.SessionKey;
        BetDetails.CONNECTIVITY_DEVICE = Globe.Device_Type;
        BetDetails.gameId = Globe.TripleGameID;
        BetDetails.AutoClaim = Globe.Triple_Auto_Claim;
      // Entries are appended in the dictionaries' enumeration order, with the key text as value
      // and the cumulative stake as chips_value.
      if (singleBetDetails.Count != 0)
        {
            foreach (KeyValuePair<string, int> pair in singleBetDetails)
            {
                SingleBetArray singleEntry = new SingleBetArray();
                singleEntry.chips_value = pair.Value;
                singleEntry.value = pair.Key;
                BetDetails.single_bet_array.Add(singleEntry);
            }
        }

        if (doubleBetDetails.Count != 0)
        {
            foreach (KeyValuePair<string, int> pair in doubleBetDetails)
            {
                DoubleBetArray doubleEntry = new DoubleBetArray();
                doubleEntry.chips_value = pair.Value;
                doubleEntry.value = pair.Key;
                BetDetails.double_bet_array.Add(doubleEntry);
            }
        }

        if (tripleBetDetails.Count != 0)
        {
            foreach (KeyValuePair<string, int> pair in tripleBetDetails)
            {
                TripleBetArray tripleEntry = new TripleBetArray();
                tripleEntry.chips_value = pair.Value;
                tripleEntry.value = pair.Key;
                BetDetails.triple_bet_array.Add(tripleEntry);
            }
        }
        // JsonUtility writes BetDetails' Unity-serializable fields; the resulting text is what
        // SendServerMsg receives.
        string betData = JsonUtility.ToJson(BetDetails);
        Debug.Log("Triple bet sent, total: " + BetDetails.total_bet);
        // Capture print data while the bets are still on the felt; actual
        // printing happens on bet acceptance (see OnBetAcceptedData).
        CaptureBetsForPrint();
        SendServerMsg.SendMsg(betData);
        if (totalBetAmount != 0)
        {
            // The replay snapshot is taken after the send so RepeatBet can stage the same bets in
            // a later round.
            GetCopyOfBetDetails();
        }
        repeatButton.sprite = repeatButtonNormlaSprite;
        clreatButton.sprite = clearButtonNormlaSprite;
        if (Receiver.isWindow == false)
        {
            clreatButtonEmptySprite.SetActive(true);
            doubleButtonEmptySprite.SetActive(true);
        }
        doubleUpButton.sprite = doubleButtonNormlaSprite;
        infoButton.sprite = infoButtonNormlaSprite;
        isRepeat = false;
    }
    /// <summary>
    /// Copies the three dictionaries, the per-cell lists and the play amounts into the replay
    /// fields; triple pages are rebuilt slot by slot so later changes to tripleBet leave the
    /// snapshot as it was. A new tripleBetClass needs a ready, empty tripleBetList for the Add
    /// calls.
    /// </summary>
    private void GetCopyOfBetDetails()
    {
        singleBetDetailsRePlay.Clear();
        doubleBetDetailsRePlay.Clear();
        tripeBetDetailsRePlay.Clear();

        foreach (var entry in singleBetDetails)
        {
            singleBetDetailsRePlay.Add(entry.Key, entry.Value);
        }

        foreach (var entry in doubleBetDetails)
        {
            doubleBetDetailsRePlay.Add(entry.Key, entry.Value);
        }

        foreach (var entry in tripleBetDetails)
        {
            tripeBetDetailsRePlay.Add(entry.Key, entry.Value);
        }

        singlesBetRePlay.Clear();
        doubleBetRePlay.Clear();
        tripleBetRePlay.Clear();
        singlesBetRePlay.AddRange(singlesBet);
        doubleBetRePlay.AddRange(doubleBet);
        for (int i = 0; i < tripleBet.Count; i++)
        {
            tripleBetClass a = new tripleBetClass();
            tripleBetRePlay.Add(a);
            int j = 0;
            for (j = 0; j < tripleBet[i].tripleBetList.Count; j++)
            {
                tripleBetRePlay[i].tripleBetList.Add(tripleBet[i].tripleBetList[j]);
            }
        }
        singlePlayAmountReplay = singlePlayAmount;
        doublePlayAmountReplay = doublePlayAmount;
        triplePlayAmountReplay = triplePlayAmount;
        totalBetAmountReplay = totalBetAmount;
    }

    /// <summary>
    /// Copies by serializing to JSON with Newtonsoft and reading it back, so only what that
    /// serializer writes and reads survives in the copy.
    /// </summary>
    public static T DeepClone<T>(T obj)
    {
        string json = JsonConvert.SerializeObject(obj);
        return JsonConvert.DeserializeObject<T>(json);
    }
    /// <summary>
    /// Doubles every staged stake in all tiers. The balance must cover the current staged total,
    /// and any stake that would pass its tier maximum when doubled refuses the whole action; stakes
    /// of 20 and 50 with balance 500 become 40 and 100 with balance 430.
    /// </summary>
    public void DoubleUp()
    {
        if (isUserAlreadyBet == true)
        {
            if (totalAmount < totalBetAmount)
            {
                lowBalancePanel.SetActive(true);
                return;
            }
            if (totalBetAmount != 0)
            {
                limitReach = false;
                int i;
                for (i = 0; i < singlesBet.Count; i++)
                {
                    if (singlesBet[i] * 2 > singleBetMax)
                    {
                        limitReach = true;
                        break;
                    }
                }
                for (i = 0; i < doubleBet.Count; i++)
                {
                    if (doubleBet[i] * 2 > doubleBetMax)
                    {
                        limitReach = true;
                        break;
                    }
                }
                // The break leaves only the inner loop, but the flag stays true, so one slot over
                // the limit is enough to refuse.
                for (i = 0; i < tripleBet.Count; i++)
                {
                    for (int j = 0; j < tripleBet[i].tripleBetList.Count; j++)
                    {
                        if (tripleBet[i].tripleBetList[j] * 2 > TripleBetMax)
                        {
                            limitReach = true;
                            break;
                        }
                    }
                }
                if (limitReach)
                {
                    limitReachedPanel.SetActive(true);
                    Debug.Log("Limit Reached.");
                    return;
                }
                buttonSound.Play();
                // Only nonzero stakes are doubled, so empty cells stay empty and keep their normal
                // look.
                for (i = 0; i < singlesBet.Count; i++)
                {
                    if (singlesBet[i] != 0)
                    {
                        singlesBet[i] = singlesBet[i] + singlesBet[i];
                        TextMeshProUGUI betText = singleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                        betText.text = singlesBet[i].ToString();
                    }
                }
                for (int i1 = 0; i1 < doubleBet.Count; i1++)
                {
                    if (doubleBet[i1] != 0)
                    {
                        doubleBet[i1] = doubleBet[i1] + doubleBet[i1];
                        TextMeshProUGUI betText = doubleGameObjects[i1].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                        betText.text = doubleBet[i1].ToString();
                    }
                }
                for (int i2 = 0; i2 < tripleBet.Count; i2++)
                {
                    for (int j = 0; j < tripleBet[i2].tripleBetList.Count; j++)
                    {
                        if(tripleBet[i2].tripleBetList[j]!=0)
                        {
                            tripleBet[i2].tripleBetList[j] = tripleBet[i2].tripleBetList[j] + tripleBet[i2].tripleBetList[j];
                            TextMeshProUGUI betText = tripleBetObjects[i2].tripleGameObjects[j].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                            betText.text = tripleBet[i2].tripleBetList[j].ToString();
                        }
                    }
                }
                // Keys are copied to a list first because assigning through the indexer while
                // enumerating the dictionary itself is not allowed.
                foreach (var key in singleBetDetails.Keys.ToList())
                {
                    singleBetDetails[key] *= 2;
                }

                foreach (var key in doubleBetDetails.Keys.ToList())
                {
                    doubleBetDetails[key] *= 2;
                }

                foreach (var key in tripleBetDetails.Keys.ToList())
                {
                    tripleBetDetails[key] *= 2;
                }

                // The balance pays the old total once and the staged total doubles, keeping their
                // sum unchanged: balance 500 and total 70 become 430 and 140.
                totalAmount = totalAmount - totalBetAmount;
                totalAmountText.text = totalAmount.ToString("F2");
                totalBetAmount = totalBetAmount + totalBetAmount;
                totalBetAmountText.text = totalBetAmount.ToString();
                RefreshDoubleLeftAndDown();
                RefreshTripleRightAndDown();
                singlePlayAmount = singlePlayAmount + singlePlayAmount;
                doublePlayAmount = doublePlayAmount + doublePlayAmount;
                triplePlayAmount = triplePlayAmount + triplePlayAmount;
                singleTotalAmountText.text = singlePlayAmount.ToString();
                doubleTotalAmountText.text = doublePlayAmount.ToString();
                tripleTotalAmountText.text = triplePlayAmount.ToString();
            }
        }
    }
    /// <summary>
    /// Refunds everything staged and resets every tier, label and button look; it acts only while
    /// betting is open and something is staged.
    /// </summary>
    public void ClearBet()
    {
        if (isUserAlreadyBet == true && totalBetAmount > 0)
        {
            buttonSound.Play();
            BetDetails.single_bet_array.Clear();
            BetDetails.double_bet_array.Clear();
            BetDetails.triple_bet_array.Clear();
            singleBetDetails.Clear();
            doubleBetDetails.Clear();
            tripleBetDetails.Clear();
            for (int i = 0; i < singlesBet.Count; i++)
            {
                singlesBet[i] = 0;
                TextMeshProUGUI singleNumberText = singleGameObjects[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI singleText = singleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(singleNumberText, false);
                singleNumberText.color = Color.black;
                singleText.text = "";
                if (Receiver.isWindow == true)
                {
                    if (i % 2 == 0)
                    {
                        singleGameObjects[i].GetComponent<Image>().sprite = buttonNormalSprite1;
                        singleGameObjects[i].GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        singleGameObjects[i].GetComponent<Image>().sprite = buttonNormalSprite2;
                        singleGameObjects[i].GetComponent<Button>().interactable = true;
                    }
                }
            }
            if (Receiver.isWindow == false)
            {
                for (int i = 0; i < singleGameObjects.Count; i++)
                {
                    singleGameObjects[i].GetComponent<Image>().sprite = SingleNormalSprite(i);
                }
            }
            for (int i = 0; i < doubleBet.Count; i++)
            {
                doubleBet[i] = 0;
                TextMeshProUGUI doubleNumberText = doubleGameObjects[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI doubleText = doubleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(doubleNumberText, false);
                doubleNumberText.color = Color.black;
                doubleText.text = "";
            }

            for (int j = 0; j < 10; j++)
            {
                for (int k = 0; k < 10; k++)
                {
                    if ((j + k) % 2 == 0)
                    {
                        int num = j * 10 + k;
                        doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite1;
                    }
                    else
                    {
                        int num = j * 10 + k;
                        doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite2;
                    }
                }
            }

            for (int i = 0; i < tripleBet.Count; i++)
            {
                int j = 0;
                for (j = 0; j < tripleBet[i].tripleBetList.Count; j++)
                {
                    tripleBet[i].tripleBetList[j] = 0;
                    tripleBetObjects[i].tripleGameObjects[j].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "";

                    TextMeshProUGUI tripleNumberText = tripleBetObjects[i].tripleGameObjects[j].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    TextMeshProUGUI tripleText = tripleBetObjects[i].tripleGameObjects[j].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                    SetBetLayout(tripleNumberText, false);
                    tripleNumberText.color = Color.black;
                    tripleText.text = "";
                }
            }

            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    for (int k = 0; k < 10; k++)
                    {
                        if ((j + k) % 2 == 0)
                        {
                            int num = j * 10 + k;
                            tripleBetObjects[i].tripleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite1;
                        }
                        else
                        {
                            int num = j * 10 + k;
                            tripleBetObjects[i].tripleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite2;
                        }
                    }
                }
                gridNumberIncrease = gridNumberIncrease + 10;
            }
            if (isUserAlreadyBet == true)
            {
                // The whole staged total returns to the balance in one step, since every cell's
                // stake was taken from it when staged.
                totalAmount = totalAmount + totalBetAmount;
                totalAmountText.text = totalAmount.ToString("F2");
            }
            totalBetAmount = 0;
            totalBetAmountText.text = "";
            for (int i = 0; i < tripleHightlightList.Count; i++)
            {
                tripleHightlightList[i].sprite = tripleNormalSprite[i];
            }
            // Once a bet has been sent, clearing turns on repeat so the sent bets can be staged
            // again.
            if (betCount != 0)
            {
                isRepeat = true;
                repeatButton.sprite = repeatButtonHighLightSprite;
                if (Receiver.isWindow == false)
                {
                    repeatButton.enabled = true;
                    doubleUpButton.enabled = false;
                }
            }
            clreatButton.sprite = clearButtonNormlaSprite;
            if (Receiver.isWindow == false)
            {
                clreatButtonEmptySprite.SetActive(true);
                doubleButtonEmptySprite.SetActive(true);
            }
            doubleUpButton.sprite = doubleButtonNormlaSprite;
            isRemove = false;
            limitReach = false;
            foreach (TextMeshProUGUI t in doubleBetLeftButtons)
            {
                t.text = "";
            }
            foreach (TextMeshProUGUI t in doubleBetDownButtons)
            {
                t.text = "";
            }
            foreach (TextMeshProUGUI t in tripleBetRightButtons)
            {
                t.text = "";
            }
            foreach (TextMeshProUGUI t in tripleBetDownButtons)
            {
                t.text = "";
            }
            if (Receiver.isWindow)
            {
                foreach (GameObject t in singleGameObjects)
                {
                    t.gameObject.GetComponent<EventTrigger>().enabled = false;
                    t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
                }
                foreach (GameObject t in doubleGameObjects)
                {
                    t.gameObject.GetComponent<EventTrigger>().enabled = false;
                    t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
                }
                for (int j = 0; j < tripleBetObjects.Count; j++)
                {
                    foreach (GameObject t in tripleBetObjects[j].tripleGameObjects)
                    {
                        t.gameObject.GetComponent<EventTrigger>().enabled = false;
                        t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
                    }
                }
            }
            singlePlayAmount = 0;
            doublePlayAmount = 0;
            triplePlayAmount = 0;
            if (Receiver.isWindow == false)
            {
                singleWinAmountText.text = 0.ToString();
                doubleWinAmountText.text = 0.ToString();
                tripleWinAmountText.text = 0.ToString();
                singleTotalAmountText.text = 0.ToString();
                doubleTotalAmountText.text = 0.ToString();
                tripleTotalAmountText.text = 0.ToString();
                singleBetWinAmountText.text = 0.ToString();
                doubleBetWinAmountText.text = 0.ToString();
                tripleBetWinAmountText.text = 0.ToString();
            }
        }
    }
    /// <summary>
    /// Sets the balance from outside, rounded to two decimals, in Globe, the field and the label.
    /// </summary>
    public void SetBalance(double coins)
    {
        Globe.userCoins = System.Math.Round(coins, 2);
        totalAmount = Globe.userCoins;
        if (totalAmountText != null)
        {
            totalAmountText.text = totalAmount.ToString("F2");
        }
    }

    /// <summary>
    /// AutoClearBet zeroes the staged total without refunding it, so unsent stakes are added back
    /// to the balance first.
    /// </summary>
    public void ClearUnsentBets()
    {
        if (totalBetAmount > 0)
        {
            totalAmount += totalBetAmount;
            Globe.userCoins = totalAmount;
            if (totalAmountText != null)
                totalAmountText.text = totalAmount.ToString("F2");
        }
        AutoClearBet();
    }
    /// <summary>
    /// Clears the felt without refunding stakes, for after acceptance when the staged amount
    /// already belongs to the sent bet, and on the clear event; it also writes the current balance
    /// back to the user details.
    /// </summary>
    public void AutoClearBet()
    {
        if(winningNumberAnimation1 != null)
        {
            winningNumberAnimation1.SetActive(false);
        }
        if (winningNumberAnimation2 != null)
        {
            winningNumberAnimation2.SetActive(false);
        }
        if (winningNumberAnimation3 != null)
        {
            winningNumberAnimation3.SetActive(false);
        }
        BetDetails.single_bet_array.Clear();
        BetDetails.double_bet_array.Clear();
        BetDetails.triple_bet_array.Clear();
        singleBetDetails.Clear();
        doubleBetDetails.Clear();
        tripleBetDetails.Clear();
        for (int i = 0; i < singlesBet.Count; i++)
        {
            singlesBet[i] = 0;
            TextMeshProUGUI singleNumberText = singleGameObjects[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI singleText = singleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
            SetBetLayout(singleNumberText, false);
            singleNumberText.color = Color.black;
            singleText.text = "";
            if (Receiver.isWindow == true)
            {
                if (i % 2 == 0)
                {
                    singleGameObjects[i].GetComponent<Image>().sprite = buttonNormalSprite1;
                    singleGameObjects[i].GetComponent<Button>().interactable = true;
                }
                else
                {
                    singleGameObjects[i].GetComponent<Image>().sprite = buttonNormalSprite2;
                    singleGameObjects[i].GetComponent<Button>().interactable = true;
                }
            }
        }
        if (Receiver.isWindow == false)
        {
            for (int i = 0; i < singleGameObjects.Count; i++)
            {
                singleGameObjects[i].GetComponent<Image>().sprite = SingleNormalSprite(i);
            }
        }
        for (int i = 0; i < doubleBet.Count; i++)
        {
            doubleBet[i] = 0;
            TextMeshProUGUI doubleNumberText = doubleGameObjects[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI doubleText = doubleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
            SetBetLayout(doubleNumberText, false);
            doubleNumberText.color = Color.black;
            doubleText.text = "";
        }

        for (int j = 0; j < 10; j++)
        {
            for (int k = 0; k < 10; k++)
            {
                if ((j + k) % 2 == 0)
                {
                    int num = j * 10 + k;
                    doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite1;
                }
                else
                {
                    int num = j * 10 + k;
                    doubleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite2;
                }
            }
        }

        for (int i = 0; i < tripleBet.Count; i++)
        {
            int j = 0;
            for (j = 0; j < tripleBet[i].tripleBetList.Count; j++)
            {
                tripleBet[i].tripleBetList[j] = 0;
                tripleBetObjects[i].tripleGameObjects[j].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "";

                TextMeshProUGUI tripleNumberText = tripleBetObjects[i].tripleGameObjects[j].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI tripleText = tripleBetObjects[i].tripleGameObjects[j].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                SetBetLayout(tripleNumberText, false);
                tripleNumberText.color = Color.black;
                tripleText.text = "";
            }
        }

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                for (int k = 0; k < 10; k++)
                {
                    if ((j + k) % 2 == 0)
                    {
                        int num = j * 10 + k;
                        tripleBetObjects[i].tripleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite1;
                    }
                    else
                    {
                        int num = j * 10 + k;
                        tripleBetObjects[i].tripleGameObjects[num].GetComponent<Image>().sprite = buttonNormalSprite2;
                    }
                }
            }
            gridNumberIncrease1 = gridNumberIncrease1 + 10;
        }
        if (isUserAlreadyBet == true)
        {
            Debug.Log("totalAmount clear auto --->" + totalAmount);
        }
        totalBetAmount = 0;
        totalBetAmountText.text = "";
        DataHandler.Instance.GetUserDetails().coin_balance = totalAmount;
        for (int i = 0; i < tripleHightlightList.Count; i++)
        {
            tripleHightlightList[i].sprite = tripleNormalSprite[i];
        }
        if (betCount != 0)
        {
            isRepeat = true;
            repeatButton.sprite = repeatButtonHighLightSprite;
            if (Receiver.isWindow == false)
            {
                repeatButton.enabled = true;
                doubleUpButton.enabled = false;
            }
        }
        // After a clear, the info button shows its highlight sprite.
        infoButton.sprite = infoButtonHighLightSprite;
        foreach (TextMeshProUGUI t in doubleBetLeftButtons)
        {
            t.text = "";
        }
        foreach (TextMeshProUGUI t in doubleBetDownButtons)
        {
            t.text = "";
        }
        foreach (TextMeshProUGUI t in tripleBetRightButtons)
        {
            t.text = "";
        }
        foreach (TextMeshProUGUI t in tripleBetDownButtons)
        {
            t.text = "";
        }
        if (Receiver.isWindow)
        {
            foreach (GameObject t in singleGameObjects)
            {
                t.gameObject.GetComponent<EventTrigger>().enabled = false;
                t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
            }
            foreach (GameObject t in doubleGameObjects)
            {
                t.gameObject.GetComponent<EventTrigger>().enabled = false;
                t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
            }
            for (int j = 0; j < tripleBetObjects.Count; j++)
            {
                foreach (GameObject t in tripleBetObjects[j].tripleGameObjects)
                {
                    t.gameObject.GetComponent<EventTrigger>().enabled = false;
                    t.transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "";
                }
            }
            winningNumberAnimation1.SetActive(false);
            winningNumberAnimation2.SetActive(false);
            winningNumberAnimation3.SetActive(false);
        }
        singlePlayAmount = 0;
        doublePlayAmount = 0;
        triplePlayAmount = 0;
        if (Receiver.isWindow == false)
        {
            singleWinAmountText.text = 0.ToString();
            doubleWinAmountText.text = 0.ToString();
            tripleWinAmountText.text = 0.ToString();
            singleTotalAmountText.text = 0.ToString();
            doubleTotalAmountText.text = 0.ToString();
            tripleTotalAmountText.text = 0.ToString();
            singleBetWinAmountText.text = 0.ToString();
            doubleBetWinAmountText.text = 0.ToString();
            tripleBetWinAmountText.text = 0.ToString();
        }
    }
    /// <summary>
    /// Restages the last sent bets: the balance must cover the snapshot total, ClearBet first
    /// refunds whatever is staged, then the dictionaries, lists and totals are copied back from the
    /// snapshot and the snapshot total is taken from the balance, e.g. 300 with a 120 snapshot
    /// leaves 180.
    /// </summary>
    public void RepeatBet()
    {
        if (isRepeat && isUserAlreadyBet)
        {
            if (totalBetAmountReplay <= totalAmount)
            {
                ClearBet();
                buttonSound.Play();
                singleBetDetails.Clear();
                doubleBetDetails.Clear();
                tripleBetDetails.Clear();
                foreach (var entry in singleBetDetailsRePlay)
                {
                    singleBetDetails.Add(entry.Key, entry.Value);
                }

                foreach (var entry in doubleBetDetailsRePlay)
                {
                    doubleBetDetails.Add(entry.Key, entry.Value);
                }

                foreach (var entry in tripeBetDetailsRePlay)
                {
                    tripleBetDetails.Add(entry.Key, entry.Value);
                }

                // The lists are replaced by copies of the snapshot rather than shared with it, so
                // later clicks do not change what a further repeat would restore.
                singlesBet.Clear();
                doubleBet.Clear();
                tripleBet.Clear();
                singlesBet.AddRange(singlesBetRePlay);
                doubleBet.AddRange(doubleBetRePlay);
                for (int i = 0; i < tripleBetRePlay.Count; i++)
                {
                    tripleBetClass a = new tripleBetClass();
                    tripleBet.Add(a);
                    int j = 0;
                    for (j = 0; j < tripleBetRePlay[i].tripleBetList.Count; j++)
                    {
                        tripleBet[i].tripleBetList.Add(tripleBetRePlay[i].tripleBetList[j]);
                    }
                }
                totalBetAmount = totalBetAmountReplay;
                totalBetAmountText.text = totalBetAmount.ToString();
                totalAmount = totalAmount - totalBetAmount;
                totalAmountText.text = totalAmount.ToString("F2");

                for (int i = 0; i < singlesBet.Count; i++)
                {
                    if (singlesBet[i] != 0)
                    {
                        singleGameObjects[i].GetComponent<Image>().sprite = betHighlightSprite;
                        TextMeshProUGUI numberText = singleGameObjects[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                        TextMeshProUGUI betText = singleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                        SetBetLayout(numberText, true);
                        numberText.color = Color.white;
                        betText.text = singlesBet[i].ToString();
                    }
                }
                for (int i = 0; i < doubleBet.Count; i++)
                {
                    if (doubleBet[i] != 0)
                    {
                        doubleGameObjects[i].GetComponent<Image>().sprite = betHighlightSprite;
                        TextMeshProUGUI numberText = doubleGameObjects[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                        TextMeshProUGUI betText = doubleGameObjects[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                        SetBetLayout(numberText, true);
                        numberText.color = Color.white;
                        betText.text = doubleBet[i].ToString();
                    }
                }
                for (int i = 0; i < tripleBet.Count; i++)
                {
                    int j = 0;
                    for (j = 0; j < tripleBet[i].tripleBetList.Count; j++)
                    {
                        if (tripleBet[i].tripleBetList[j] != 0)
                        {
                            tripleBetObjects[i].tripleGameObjects[j].GetComponent<Image>().sprite = betHighlightSprite;
                            TextMeshProUGUI numberText = tripleBetObjects[i].tripleGameObjects[j].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                            TextMeshProUGUI betText = tripleBetObjects[i].tripleGameObjects[j].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                            SetBetLayout(numberText, true);
                            numberText.color = Color.white;
                            betText.text = tripleBet[i].tripleBetList[j].ToString();
                            tripleHightlightList[i].sprite = tripleHighlightSprite[i];
                            if (Receiver.isWindow)
                            {
                                Transform tripleDetails = tripleBetObjects[i].tripleGameObjects[j].transform.GetChild(2).transform;
                                TextMeshProUGUI whiteDottedTripleUp = tripleDetails.GetChild(1).GetComponent<TextMeshProUGUI>();
                                TextMeshProUGUI yellowDottedTripleDown = tripleDetails.GetChild(2).GetComponent<TextMeshProUGUI>();
                                whiteDottedTripleUp.text = "Play: " + tripleBet[i].tripleBetList[j].ToString();
                                yellowDottedTripleDown.text = (tripleBet[i].tripleBetList[j] * 900).ToString();
                                tripleBetObjects[i].tripleGameObjects[j].gameObject.GetComponent<EventTrigger>().enabled = false;
                            }
                        }     
                    }     
                }
                repeatButton.sprite = repeatButtonNormlaSprite;
                clreatButton.sprite = clearButtonHighLightSprite;
                doubleUpButton.sprite = doubleButtonHighLightSprite;
                if (Receiver.isWindow == false)
                {
                    clreatButtonEmptySprite.SetActive(false);
                    doubleButtonEmptySprite.SetActive(false);
                    doubleUpButton.enabled = true;
                }
                isRepeat = false;
                RefreshDoubleLeftAndDown();
                RefreshTripleRightAndDown();
                // The per-tier sums are restored only outside window mode, where the section
                // totals are shown.
                if (Receiver.isWindow == false)
                {
                    singlePlayAmount = singlePlayAmountReplay;
                    doublePlayAmount = doublePlayAmountReplay;
                    triplePlayAmount = triplePlayAmountReplay;
                    singleTotalAmountText.text = singlePlayAmount.ToString();
                    doubleTotalAmountText.text = doublePlayAmount.ToString();
                    tripleTotalAmountText.text = triplePlayAmount.ToString();           
                }
            }
            else
            {
                lowBalancePanel.SetActive(true);
            }
        }
    }
    /// <summary>
    /// The pending routine that restores the winning highlight after the win
    /// animation; each reference is null-checked before it is restored.
    /// </summary>
    private Coroutine winResetRoutine;

    /// <summary>
    /// Waits 4.3 seconds, hides the three animations and puts back the sprites captured before
    /// highlighting; null images are skipped.
    /// </summary>
    IEnumerator ResetWinHighlight(Image t, Sprite tSprite, Image d, Sprite dSprite, Image s, Sprite sSprite)
    {
        yield return new WaitForSeconds(4.30f);
        if (winningNumberAnimation1 != null) winningNumberAnimation1.SetActive(false);
        if (winningNumberAnimation2 != null) winningNumberAnimation2.SetActive(false);
        if (winningNumberAnimation3 != null) winningNumberAnimation3.SetActive(false);
        if (t != null) t.sprite = tSprite;
        if (d != null) d.sprite = dSprite;
        if (s != null) s.sprite = sSprite;
        winResetRoutine = null;
    }

    /// <summary>
    /// Splits the winning number into page, double index and single digit: 345 gives page 3, double
    /// cell 45 and single cell 5, and the triple cell is page 3 slot 45.
    /// </summary>
    public void HighlightWinningNumber(int winningNumber)
    {
        int tripleBetWinnerIndex = winningNumber / 100;
        int doubleBetWinnerIndex = winningNumber - tripleBetWinnerIndex * 100;
        int singleBetWinnerIndex = winningNumber % 10;
        print(tripleBetWinnerIndex);
        print(doubleBetWinnerIndex);
        print(singleBetWinnerIndex);
        Image t = tripleBetObjects[tripleBetWinnerIndex].tripleGameObjects[doubleBetWinnerIndex].GetComponent<Image>();
        Image d = doubleGameObjects[doubleBetWinnerIndex].GetComponent<Image>();
        Image s = singleGameObjects[singleBetWinnerIndex].GetComponent<Image>();

        // Stop a pending reset so it cannot clear the new winning highlight.
        if (winResetRoutine != null)
        {
            StopCoroutine(winResetRoutine);
            winResetRoutine = null;
        }
        // The current sprites are captured before they are changed, so the reset restores the look
        // the cells had before the result, stake highlight included.
        winResetRoutine = StartCoroutine(ResetWinHighlight(
            t, t.sprite,
            d, d.sprite,
            s, s.sprite));

        if (tripleBet[tripleBetWinnerIndex].tripleBetList[doubleBetWinnerIndex] != 0)
        {
            tripleBetObjects[tripleBetWinnerIndex].tripleGameObjects[doubleBetWinnerIndex].GetComponent<Image>().sprite= winningSprite;
            winningNumberAnimation1.transform.position = tripleBetObjects[tripleBetWinnerIndex].tripleGameObjects[doubleBetWinnerIndex].transform.position;
            winningNumberAnimation1.SetActive(true);
        }
        else
        {
            tripleBetObjects[tripleBetWinnerIndex].tripleGameObjects[doubleBetWinnerIndex].GetComponent<Image>().sprite = redSprite;
            winningNumberAnimation1.transform.position = tripleBetObjects[tripleBetWinnerIndex].tripleGameObjects[doubleBetWinnerIndex].transform.position;
            winningNumberAnimation1.SetActive(true);
        }
        if (doubleBet[doubleBetWinnerIndex] != 0)
        {
            doubleGameObjects[doubleBetWinnerIndex].GetComponent<Image>().sprite = winningSprite;
            winningNumberAnimation2.transform.position = doubleGameObjects[doubleBetWinnerIndex].transform.position;
            winningNumberAnimation2.SetActive(true);
        }
        else
        {
            doubleGameObjects[doubleBetWinnerIndex].GetComponent<Image>().sprite = redSprite;
            winningNumberAnimation2.transform.position = doubleGameObjects[doubleBetWinnerIndex].transform.position;
            winningNumberAnimation2.SetActive(true);
        }
        if (singlesBet[singleBetWinnerIndex] != 0)
        {
            singleGameObjects[singleBetWinnerIndex].GetComponent<Image>().sprite = winningSprite;
            winningNumberAnimation3.transform.position = singleGameObjects[singleBetWinnerIndex].transform.position;
            winningNumberAnimation3.SetActive(true);
        }
        else
        {
            singleGameObjects[singleBetWinnerIndex].GetComponent<Image>().sprite = redSprite;
            winningNumberAnimation3.transform.position = singleGameObjects[singleBetWinnerIndex].transform.position;
            winningNumberAnimation3.SetActive(true);
        }
        // The winning page is shown and becomes the current page, so later triple handlers work on
        // it.
        foreach (GameObject pageImage in tripleBetImages)
        {
            pageImage.SetActive(false);
        }
        tripleBetImages[tripleBetWinnerIndex].SetActive(true);
        totalAmountText.text = totalAmount.ToString("F2");
        print("winning_money ----> " + tripleChanceData.winning_money);
        tripleBetIndex = tripleBetWinnerIndex;
    }
    /// <summary>
    /// Fills the win texts only when the result reports a nonzero win: stake × 9 for the single
    /// digit, × 90 for the two-digit key and × 900 for the three-digit key, e.g. 20 on "45" shows
    /// 1800. It reads the dictionaries, so it must run before they are cleared.
    /// </summary>
    public void WinningPanelDisplay(int winningNumber)
    {
        Debug.Log("WinningPanelDisplay==============" + winningNumber);
        int tripleBetWinnerIndex = winningNumber / 100;
        int doubleBetWinnerIndex = winningNumber - tripleBetWinnerIndex * 100;
        int singleBetWinnerIndex = winningNumber % 10;

        if (tripleChanceData.winning_money != 0)
        {
            winningAmountText.text = tripleChanceData.winning_money.ToString("F2");
            if (singleBetDetails.ContainsKey(singleBetWinnerIndex.ToString()))
            {
                if (singleBetDetails[singleBetWinnerIndex.ToString()] != 0)
                {
                    int tempWin = singleBetDetails[singleBetWinnerIndex.ToString()] * 9;
                    singleBetWinAmountText.text = tempWin.ToString();
                    singleWinAmountText.text = tempWin.ToString();
                    print("singleBetWinAmountText ----> " + tempWin);
                }
            }
            if (doubleBetDetails.ContainsKey(doubleBetWinnerIndex.ToString("D2")))
            {
                if (doubleBetDetails[doubleBetWinnerIndex.ToString("D2")] != 0)
                {
                    int tempWin = doubleBetDetails[doubleBetWinnerIndex.ToString("D2")] * 90;
                    doubleBetWinAmountText.text = tempWin.ToString();
                    doubleWinAmountText.text = tempWin.ToString();
                }
            }
            if (tripleBetDetails.ContainsKey(winningNumber.ToString("D3")))
            {
                if (tripleBetDetails[winningNumber.ToString("D3")] != 0)
                {
                    int tempWin = tripleBetDetails[winningNumber.ToString("D3")] * 900;
                    tripleBetWinAmountText.text = tempWin.ToString();
                    tripleWinAmountText.text = tempWin.ToString();
                }
            }
        }
        totalAmountText.text = totalAmount.ToString("F2");
    }
   
    public void RandomHilight(int num)
    {
        // The index must be within Chips; RandomNormal reverses this with the normals sprite.
        Chips[num].sprite = highlights;
    }
    public void RandomNormal(int num)
    {
        Chips[num].sprite = normals;
    }
    // ---- Printer ----
    // Bet lists kept for printing; separate from the JSON send payload.
    [HideInInspector]
    public List<Printer.TripleBet> PrintSingle = new List<Printer.TripleBet>();
    [HideInInspector]
    public List<Printer.TripleBet> PrintDouble = new List<Printer.TripleBet>();
    [HideInInspector]
    public List<Printer.TripleBet> PrintTriple = new List<Printer.TripleBet>();

    // Normal-mode number and caption layout, keyed by the number text, saved the
    // first time SetBetLayout sees the cell and restored when its bet is cleared.
    private readonly Dictionary<TextMeshProUGUI, (float, Vector2, Vector2, float, Vector2, Vector2, TextAlignmentOptions)> cellTextNormal =
        new Dictionary<TextMeshProUGUI, (float, Vector2, Vector2, float, Vector2, Vector2, TextAlignmentOptions)>();

    /// <summary>
    /// Selects the scale and caption factor in ApplyChipLook; only Normal uses scale 1.
    /// </summary>
    private enum ChipLook { Normal, Over, Selected }

}
