/*
 * A clickable betting spot that holds its stake, mirrors it in a text label, and reports each
 * click to the callback given to Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Spin95_Bet : MonoBehaviour
{
	public string betNumber;
	Action<Spin95_Bet> onClick;
	[SerializeField] Text betValueText;

	double _betValue;

	public double betValue
	{
		get { return _betValue; }
		set
		{
			_betValue = value;
			// F0 shows whole numbers only, so fractional stakes display rounded.
			betValueText.text = _betValue.ToString("F0");
		}
	}


	public void Init(Action<Spin95_Bet> onClick)
	{
		this.onClick = onClick;
		Button btn = GetComponent<Button>();
		if (btn == null)
		{
			btn = gameObject.AddComponent<Button>();
		}
		btn.onClick.AddListener(OnBetClicked);
	}

	public void OnBetClicked()
	{
		onClick?.Invoke(this);
	}
}
