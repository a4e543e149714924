/*
 * Stages a player's bets on numbered spots before a round is sent to the server. The chosen chip
 * sets the stake size, and a tap on a number (or on ODD or EVEN, which spreads the stake over that
 * parity group) is validated against the balance and table limits. The stake is then deducted at
 * once through ModifyUserCoins, and SetBetDetails recomputes the totals. Delete mode, clear,
 * double and repeat follow the same path. SendBet packs per-number stakes into a JSON message and
 * keeps a snapshot for repeating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Spin95_BetManager : MonoBehaviour {
	public static Spin95_BetManager Instance;
	[SerializeField] TextMeshProUGUI handIDText;

	[SerializeField] TextMeshProUGUI playerBalanceText;

	[SerializeField] List<GameObject> HitButtons;

	[SerializeField] Button DoubleAllBetsBtn, ClearAllBetsBtn, RepeatLastRoundBetBtn, SelectAndDeleteBetBtn;

	[SerializeField] List<Spin95_Chip> Chips;

	/// <summary>
	/// Their betValue is overwritten by SetBetDetails with the sum of the matching number group;
	/// they are never staked directly.
	/// </summary>
	Spin95_Bet OddBtn, EvenBtn;

	List<Spin95_Bet> NumberBtn = new List<Spin95_Bet>();

	/// <summary>
	/// Numeric spots split by parity; together they hold every stake, so TotalBetAmount is their
	/// combined sum. A negative number counts as odd because its remainder is -1.
	/// </summary>
	List<Spin95_Bet> OddBetBtns = new List<Spin95_Bet>(), EvenBetBtns = new List<Spin95_Bet>();

	[SerializeField] List<Spin95_Bet> BetBtns;

	public double totalBetAmount;

	[SerializeField] Text TotalBetAmountText;

	/// <summary>
	/// Zero means no chip is chosen, and BetSelected then refuses every click, deletions included.
	/// </summary>
	double currentCoinValue = 0;
	/// <summary>
	/// Per-spot stakes captured by SendBet, in the same order as OddBetBtns and EvenBetBtns, which
	/// RepeatLastRoundBet indexes in parallel.
	/// </summary>
	public List<double> OddBetBtnsForRepeat = new List<double>(), EvenBetBtnsRepeat = new List<double>();
	bool isSelectAndDeleteBet = false;
	public double _userCoinBalanceTemp = 100000.0;

	public double TotalBetAmount {
		get { return totalBetAmount; }
		set {
			totalBetAmount = value;
			// Two decimals only for fractional totals: 12.5 shows as "12.50", 12 as "12".
			TotalBetAmountText.text = (totalBetAmount % 1 != 0 ? totalBetAmount.ToString("F2") : totalBetAmount.ToString("F0"));
		}
	}

	[Space(5f)][Header("Sounds")]
	[SerializeField] AudioSource betSound;
	[SerializeField] AudioSource ButtonClick, ChipsClick;

	public double _userCoinBalance;

	double UserCoinBalance {
		get { return (_userCoinBalance); }
		set {
			_userCoinBalance = value;
		}
	}

	private void Awake () {
		Instance = this;
	}

	// Start is called before the first frame update
	void Start () {
		SocketController.ActiveGame = this.gameObject.scene.name;

		// InitBets must run before SetBetDetails, which reads OddBtn and EvenBtn.
		InitChips();
		InitBets();
		SetBetDetails();
		SetPlayerBalance();
	}

	private void SetPlayerBalance () {
		var userDetails = DataHandler.Instance.GetUserDetails();
		var bal = userDetails.coin_balance;

		UserCoinBalance = bal;
		playerBalanceText.text = bal.ToString("F2");
	}

	private void InitChips () {
		for (int i=0; i < Chips.Count; i++)
		{
			Chips[i].Init(ChipSelected);
		}
		ResetChips();
		Chips[0].OnClickChip();
	}

	private void InitBets () {
		OddBetBtns = new List<Spin95_Bet>();
		EvenBetBtns = new List<Spin95_Bet>();
		NumberBtn = new List<Spin95_Bet>();
		for (int i=0; i < BetBtns.Count; i++)
		{
			BetBtns[i].Init(BetSelected);

			bool isNumber = int.TryParse(BetBtns[i].betNumber, out int num);

			if (isNumber)
			{
				if (num % 2 == 0) { EvenBetBtns.Add(BetBtns[i]); }
				else { OddBetBtns.Add(BetBtns[i]); }

				NumberBtn.Add(BetBtns[i]);
			}
			else if (BetBtns[i].betNumber == "ODD") { OddBtn = BetBtns[i]; }
			else if (BetBtns[i].betNumber == "EVEN") { EvenBtn = BetBtns[i]; }
		}
	}

	void OnEnable () {
		EventDispatcher.Instance.Subscribe("USER_DATA_UPDATED", UserDataUpdated);
	}

	void OnDisable () {
		EventDispatcher.Instance.Unsubscribe("USER_DATA_UPDATED", UserDataUpdated);
	}

	public void PrintResult () {
		ButtonClick.Play();


		if (TotalBetAmount > 0) {
			SendBet();
		}
		else {
			Spin95_Manager.Instance.ShowGameMessage("Need To Bet First");
		}
	}


	[HideInInspector]
	public double[] PrintBets = new double[10];
	[HideInInspector]
	public double PrintTotal;

	/// <summary>
	/// Static, so the count of sent rounds outlives this object and gates RepeatLastRoundBet.
	/// </summary>
	public static int gameCount;

	public void SendBet () {
		if (TotalBetAmount <= 0) {
			return;
		}

		// Without a session key nothing is sent and the repeat snapshot keeps the previous round.
		if (string.IsNullOrEmpty(Globe.SessionKey)) {
			Debug.LogWarning("Spin95: no session key, bet not sent");
			return;
		}

		var msgData = new Spin95TimerBet();
		msgData.CONNECTIVITY_DEVICE = Receiver.connectDevice;
		msgData.msg = "spin95_timer_bet";
		msgData.session_key = Globe.SessionKey;
		msgData.total_bet = TotalBetAmount;
		// Index equals the spot's number; with ten slots only numbers 0 to 9 are included.
		msgData.user_bet_array = new double[10];

		foreach (var betBtn in NumberBtn) {
			if (int.TryParse(betBtn.betNumber, out var num) && num >= 0 && num < msgData.user_bet_array.Length) {
				msgData.user_bet_array[num] = betBtn.betValue;
			}
		}

		msgData.auto_claim = Globe.Spin95_Auto_Claim ? "Yes" : "No";

		// No coins move here, because stakes were deducted as they were placed.
		gameCount++;
		OddBetBtnsForRepeat = OddBetBtns.Select(x => x.betValue).ToList();
		EvenBetBtnsRepeat = EvenBetBtns.Select(x => x.betValue).ToList();

		PrintBets = (double[]) msgData.user_bet_array.Clone();
		PrintTotal = msgData.total_bet;

		SendServerMsg.SendMsg(JsonConvert.SerializeObject(msgData));
	}

	public void ChipSelected (Spin95_Chip chip) {
		Debug.Log("Chip Selected: " + chip.chipValue);
		isSelectAndDeleteBet = false;
		currentCoinValue = chip.chipValue;
		ChipsClick.Play();
		ResetChips();
		chip.SelectChip();
		ValidateHitButtons();
	}

	public void ResetChips () {
		for (int i=0; i < Chips.Count; i++)
		{
			Chips[i].DeselectChip();
		}
		ButtonClick.Play();
	}

	void ValidateHitButtons () {
		ClearAllBetsBtn.interactable = (TotalBetAmount > 0);
		DoubleAllBetsBtn.interactable = (TotalBetAmount > 0);
	}

	public void BetSelected (Spin95_Bet bet) {
		if (currentCoinValue == 0) {
			Debug.LogWarning("Current Coin Value is 0 :: select a chip first");
			return;
		}

		if (isSelectAndDeleteBet && TotalBetAmount == 0) {
			Debug.LogWarning("select and delete bet is selected and total bet amount is 0 :: select a chip to place a bet");

			return;
		}

		Debug.Log("bet selected for " + bet.betNumber);
		string betNumber = bet.betNumber;
		ButtonClick.Play();
		// Negative when charging, positive when refunding; applied once by ModifyUserCoins at the
		// end.
		double addValue = 0;
		if (betNumber == "ODD") {
			if (isSelectAndDeleteBet) {
				// Deleting ODD removes the stakes on every odd number.
				addValue = OddBetBtns.Sum(X => X.betValue);
				OddBetBtns.ForEach(X => {
					X.betValue = 0;
				});
			}

			else {
				// With five odd spots and a chip of 10, the cost is 50, each spot gains 10 and the
				// balance drops by 50.
				double totalOddBet = OddBetBtns.Count * currentCoinValue;

				// The per-spot limit is checked with the chip value; the whole spread cost is
				// checked against the balance.
				if (!ValidateBet(currentCoinValue, totalOddBet, OddBetBtns)) {
					return;
				}

				OddBetBtns.ForEach(X => {
					X.betValue += currentCoinValue;
				});

				addValue = -totalOddBet;
			}
		}

		else if (betNumber == "EVEN") {
			if (isSelectAndDeleteBet) {
				addValue = EvenBetBtns.Sum(X => X.betValue);
				EvenBetBtns.ForEach(X => {
					X.betValue = 0;
				});
			}

			else {
				double totalEvenBet = EvenBetBtns.Count * currentCoinValue;

				if (!ValidateBet(currentCoinValue, totalEvenBet, EvenBetBtns)) {
					return;
				}

				EvenBetBtns.ForEach(X => {
					X.betValue += currentCoinValue;
				});

				addValue = -totalEvenBet;
			}
		}

		else {
			if (isSelectAndDeleteBet) {
				addValue = bet.betValue;
				bet.betValue = 0;
			}

			else {
				double betCost = currentCoinValue;

				if (!ValidateBet(currentCoinValue, betCost, new List<Spin95_Bet> { bet })) {
					return;
				}

				bet.betValue += currentCoinValue;
				addValue = -betCost;
			}
		}

		ModifyUserCoins(addValue);
		SetBetDetails();
	}


	/// <summary>
	/// Shows each parity group's sum on the ODD and EVEN spots, sets the table total from the
	/// numeric spots, and refreshes the clear and double buttons.
	/// </summary>
	private void SetBetDetails () {
		double oddBetAmount = OddBetBtns.Sum(X => X.betValue);   // including repeat and doubling
		double evenBetAmount = EvenBetBtns.Sum(X => X.betValue); // including repeat and doubling
		double total = oddBetAmount + evenBetAmount;
		Debug.Log($"Total Bet Value: {total} <<::>> Odd Bet Value: {oddBetAmount} <<::>> Even Bet Value: {evenBetAmount}");
		OddBtn.betValue = oddBetAmount;
		EvenBtn.betValue = evenBetAmount;

		TotalBetAmount = total;

		ValidateHitButtons();
	}


	public void UserDataUpdated () {
		var coinBalance = DataHandler.Instance != null ? DataHandler.Instance.GetUserDetails().coin_balance : UserCoinBalance;
		playerBalanceText.text = coinBalance.ToString("F2");
	}

	public void DoubleAllBets () {
		ButtonClick.Play();
		isSelectAndDeleteBet = false;
		// Doubling costs exactly the current total: 30 staked means another 30 charged, leaving 60
		// on the table.
		double totalCombinedBetValue = TotalBetAmount;

		if (!ValidateBet(totalCombinedBetValue, totalCombinedBetValue, null)) {
			return;
		}

		foreach (var betBtn in (OddBetBtns.Concat(EvenBetBtns)).ToList()) {
			var bet = betBtn.betValue;
			if (bet > 0) {
				// Each staked spot must stay within limits at twice its value; one failure aborts
				// before anything changes.
				if (!ValidateBet(bet, bet, new List<Spin95_Bet> {betBtn})) {
					return;
				}
			}
		}

		OddBetBtns.ForEach(X => { X.betValue *= 2; });
		EvenBetBtns.ForEach(X => { X.betValue *= 2; });

		ModifyUserCoins(-totalCombinedBetValue);
		SetBetDetails();
	}

	/// <summary>
	/// rebet 2 keeps the chip highlight, rebet 1 also drops the chip value, and any other value
	/// only refunds and clears.
	/// </summary>
	public void ClearAllBets (int rebet = 0) {
		ButtonClick.Play();
		// The refund must come before the stakes are zeroed, since SetBetDetails below recomputes
		// TotalBetAmount to 0.
		ModifyUserCoins(TotalBetAmount);
		isSelectAndDeleteBet = false;
		if (rebet != 2) {
			ResetChips();
		}
		OddBetBtns.ForEach(X => {
			X.betValue = 0;
		});
		EvenBetBtns.ForEach(X => {
			X.betValue = 0;
		});

		SetBetDetails();

		if (rebet == 1) { // clear all bets
			currentCoinValue = 0;//reset coin value
		}
	}

	/// <summary>
	/// Zeroes all stakes without a refund or a sound, keeping whichever chip was highlighted.
	/// </summary>
	public void ClearAllBetsAndSelectLastChip () {
		var chip = Chips.Find(X => X.IsSelected());
		ResetChips();
		if (chip != null) {
			chip.SelectChip();
		}
		OddBetBtns.ForEach(X => {
			X.betValue = 0;
		});
		EvenBetBtns.ForEach(X => {
			X.betValue = 0;
		});

		SetBetDetails();
	}

	public void RepeatLastRoundBet () {
		ButtonClick.Play();

		// Needs at least one sent round and both parity snapshots non-empty.
		if (gameCount == 0 || OddBetBtnsForRepeat.Count == 0 || EvenBetBtnsRepeat.Count == 0) {
			return;
		}

		double refund = TotalBetAmount; // ClearAllBets(2) below hands the staged bets back first
		double totalCombinedBetValue = OddBetBtnsForRepeat.Sum() + EvenBetBtnsRepeat.Sum();
		// With 30 staked and a last round of 100, the balance must cover the net 70.
		if (!ValidateBet(totalCombinedBetValue, totalCombinedBetValue - refund, null)) {
			return;
		}

		for (int i = 0; i < OddBetBtnsForRepeat.Count; i++) {
			var bet = OddBetBtnsForRepeat[i];
			if (bet > 0) {
				// Adding the difference makes the checked value equal the snapshot stake, so each
				// repeated stake must lie within the table limits.
				if (!ValidateBet(bet - OddBetBtns[i].betValue, bet - refund, new List<Spin95_Bet> {OddBetBtns[i]})) {
					return;
				}
			}
		}

		for (int i = 0; i < EvenBetBtnsRepeat.Count; i++) {
			var bet = EvenBetBtnsRepeat[i];
			if (bet > 0) {
				if (!ValidateBet(bet - EvenBetBtns[i].betValue, bet - refund, new List<Spin95_Bet> {EvenBetBtns[i]})) {
					return;
				}
			}
		}

		ClearAllBets(2);

		ClearAllBetsAndSelectLastChip();

		// Charged after the refund, so the net change is the refund minus the repeated total.
		ModifyUserCoins(-totalCombinedBetValue);

		for (int i = 0; i < OddBetBtnsForRepeat.Count; i++) {
			OddBetBtns[i].betValue = OddBetBtnsForRepeat[i];
		}

		for (int i = 0; i < EvenBetBtnsRepeat.Count; i++) {
			EvenBetBtns[i].betValue = EvenBetBtnsRepeat[i];
		}

		SetBetDetails();
	}

	public void SelectAndDeleteBet () {
		isSelectAndDeleteBet = true;
		ResetChips();
	}

	/// <summary>
	/// Runs BetSelected in delete mode, then restores the previous mode; skipped when nothing is
	/// staked on the target.
	/// </summary>
	public void RightClickRemoveBet (Spin95_Bet bet) {
		if (bet == null) return;
		var betOnTarget = BetOnTarget(bet);

		if (betOnTarget <= 0) return;

		var prevSelectAndDeleteBetState = isSelectAndDeleteBet;
		isSelectAndDeleteBet = true;
		BetSelected(bet);
		isSelectAndDeleteBet = prevSelectAndDeleteBetState;
	}

	private double BetOnTarget (Spin95_Bet bet) {
		switch (bet.betNumber) {
			case "ODD":
				return OddBetBtns.Sum(X => X.betValue);

			case "EVEN":
				return EvenBetBtns.Sum(X => X.betValue);

			default:
				return bet.betValue;
		}
	}

	/// <summary>
	/// Positive amounts refund and negative ones charge. With a DataHandler the balance is written
	/// there; otherwise it lives in UserCoinBalance and the update event refreshes the label.
	/// </summary>
	private void ModifyUserCoins (double amount) {
		var coinBalance = DataHandler.Instance != null ? DataHandler.Instance.GetUserDetails().coin_balance : UserCoinBalance;
		if(DataHandler.Instance != null){
			// setting temporarily; user data to be updated later on
			DataHandler.Instance.SetUserBalance(coinBalance + amount);
		}else{
			UserCoinBalance = coinBalance + amount;
			EventDispatcher.Instance.Dispatch("USER_DATA_UPDATED");
		}

	}

	/// <summary>
	/// addValue is the increase on each listed spot, checked against inner_min and inner_max;
	/// tempNewBetValue is the cost checked against the balance. A null or empty list skips the
	/// limit check. On success the warning is cleared and the popup hidden.
	/// </summary>
	bool ValidateBet (double addValue, double tempNewBetValue, List<Spin95_Bet> betBtns = null) {
		Debug.Log($"addValue = {addValue}");
		var userCoins = DataHandler.Instance != null ? DataHandler.Instance.GetUserDetails().coin_balance : UserCoinBalance;
		var maxBetValue = Spin95_Manager.inner_max;
		var minBetValue = Spin95_Manager.inner_min;

		GameObject minMaxBetWarningPopup = Spin95_Manager.Instance.minMaxBetWarningPopup;
		TextMeshProUGUI betWarningMessage = Spin95_Manager.Instance.betWarningMessage;
		var newTableBet = TotalBetAmount + tempNewBetValue;
		Debug.Log($"tempNewBetValue = {tempNewBetValue}");
		Debug.Log($"newTableBet = {newTableBet} :: coin_balance = {userCoins}");
		if (tempNewBetValue > userCoins) {
			betWarningMessage.text = "LOW COIN";
			minMaxBetWarningPopup.SetActive(true);
			return false;
		}

		bool isWithinLimit = true;
		string warning = "";
		if (betBtns != null && betBtns.Count > 0) {
			foreach (var bet in betBtns) {
				var newBtnValue = bet.betValue + addValue;

				if (newBtnValue < minBetValue || newBtnValue > maxBetValue) {
					Debug.Log($"no valid bet :: newBtnValue = {newBtnValue} :: minBetValue = {minBetValue} :: maxBetValue = {maxBetValue}");
					warning = newBtnValue < minBetValue ? $"Minimum bet is {minBetValue}" : "Bet Limit Reached";
					isWithinLimit = false;
					break;
				}
			}
		}

		betWarningMessage.text = isWithinLimit ? "" : warning;
		minMaxBetWarningPopup.SetActive(!isWithinLimit);
		return isWithinLimit;
	}

	private bool IsValidIndividualBet (List<Spin95_Bet> betBtns, double newBetValue) {
		var maxBetValue = Spin95_Manager.inner_max;
		var minBetValue = Spin95_Manager.inner_min;

		GameObject minMaxBetWarningPopup = Spin95_Manager.Instance.minMaxBetWarningPopup;
		TextMeshProUGUI betWarningMessage = Spin95_Manager.Instance.betWarningMessage;

		// check individual bets for limit
		bool isWithinLimit = true;
		string warning = "";
		for (int i = 0; i < betBtns.Count; i++) {
			var newBet = betBtns[i].betValue + newBetValue;
			if (newBet < minBetValue || newBet > maxBetValue) {
				Debug.Log($"no valid bet :: newTempBet = {newBet} :: minBetValue = {minBetValue} :: maxBetValue = {maxBetValue}");
				if (newBet < minBetValue) {
					warning = $"Minimum bet is {minBetValue}";
				}
				if (newBet > maxBetValue) {
					warning = "Bet Limit Reached";
				}
				isWithinLimit = false;
				break;
			}
		}

		betWarningMessage.text = isWithinLimit ? "" : warning;
		minMaxBetWarningPopup.SetActive(!isWithinLimit);
		return isWithinLimit;
	}
}
