/*
 * Upgrade shop for the four stats. Awake makes sure StaticData is loaded and maps each StatType to
 * its UI item. Show displays the gold, each stat's fill and next price, and the crit sprite.
 * IncreaseType buys one level when the player can afford it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBox : MonoBehaviour {

	public UpgradeItem health;
	public UpgradeItem energy;
	public UpgradeItem hunger;
	public UpgradeItem o2;

	[Space (5)]
	public Text gold;
	public Image crit;

	[Space (5)]
	public Sprite crit_locked;
	public Sprite crit_unlocked;

	Dictionary<StatType, UpgradeItem> items;

	void Awake ()
	{
		StaticData.Init ();
		Init ();
	}

	public void Init ()
	{
		items = new Dictionary<StatType, UpgradeItem> ();
		items.Add (StatType.health, health);
		items.Add (StatType.energy, energy);
		items.Add (StatType.hunger, hunger);
		items.Add (StatType.o2, o2);
		Show ();
	}

	public void Show ()
	{
		this.gameObject.SetActive (true);
		gold.text = StaticData.GoldCurrent.ToString ();
		foreach (var item in items) {
			// Level divided by the number of prices: level 3 of 10 shows 0.3 with price 400.
			float percentage = (float)StaticData.StatLevels [item.Key] / StaticData.StatUpgradePrices [item.Key].Length;
			item.Value.SetValue (percentage, StaticData.GetUpgradePrice (item.Key)); 
		}
		// Player levels below 21 show the locked sprite.
		crit.sprite = StaticData.PlayerLevel < 21 ? crit_locked : crit_unlocked;
	}


	public void IncreaseType (int type_val)
	{
		// Cast straight to StatType, so the value must name one of the four stats held in the
		// dictionaries.
		StatType type = (StatType)type_val;
		int price = StaticData.GetUpgradePrice (type);
		// Stops when gold is short or the stat is already at its last level, which is 10 for the
		// shown price tables.
		if (StaticData.GoldCurrent < price || StaticData.StatLevels [type] == StaticData.StatUpgradePrices [type].Length) {
			return;
		}
		StaticData.GoldCurrent -= price;
		StaticData.StatLevels [type]++;
		StaticData.Save ();
		gold.text = StaticData.GoldCurrent.ToString ();

		if (StaticData.StatLevels [type] != StaticData.StatUpgradePrices [type].Length + 1) {
			float percentage = (float)StaticData.StatLevels [type] / StaticData.StatUpgradePrices [type].Length;
			items [type].SetValue (percentage, StaticData.GetUpgradePrice (type));
		}	
	}
}
