/*
 * Shows one of four upgrade tabs: fire speed, fire power, coin bonus and a locked placeholder.
 * OnBtnFunc fills the texts from the level tables at the current level. SetUpgrade enables the buy
 * button, highlights the tab and tints affordable tabs green. Upgrade charges the current level's
 * cost, raises the level, saves, and refreshes through OnBtnFunc. Each table entry's cost is the
 * price to leave that level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeAnimEvent : MonoBehaviour
{
	public Text desc;
	public Text lv;
	public Text value;
	public Text cost;
	public Image bg;
	public GameObject upgrade;
	public Image[] selects;

	/// <summary>
	/// Holds the tab number, 1–4, with 0 meaning none. It starts at 0, so the Start call shows tab
	/// 1 without the click sound.
	/// </summary>
	int selected;
	// Use this for initialization
	void Start()
	{
		OnBtnFunc(1);
	}

	public void OnBtnFunc(int type)
	{
		if(selected > 0)
        {
			AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		}
		
		int currLv = 0;
		int needCoin = 0;

		selected = type;
		switch (type)
		{
			case 1:
				desc.text = "Speed";
				currLv = DataCtrl.Instance.fireSpeedLv;
				// The displayed speed is the table's bonus plus the base fire speed from common
				// data.
				value.text = (DataCtrl.Instance.fireSpeeds[currLv].speed + DataCtrl.Instance.commonData.initFireSpeed).ToString();
				needCoin = DataCtrl.Instance.fireSpeeds[currLv].cost;
				break;
			case 2:
				desc.text = "Power";
				currLv = DataCtrl.Instance.firePowerLv;
				value.text = DataCtrl.Instance.firePowers[currLv].power.ToString();
				needCoin = DataCtrl.Instance.firePowers[currLv].cost;
				break;
			case 3:
				desc.text = "Coins";
				currLv = DataCtrl.Instance.coinsUpgradeLv;
				value.text = DataCtrl.Instance.coinsUpgrades[currLv].bonus.ToString();
				needCoin = DataCtrl.Instance.coinsUpgrades[currLv].cost;
				break;
			case 4:
				// Tab 4 shows zeros and is always treated as full, so its button stays disabled.
				desc.text = "Comming soon";
				currLv = 0;
				value.text = "0";
				needCoin = 0;
				break;
			default:
				break;
		}

		lv.text = "LV:" + currLv;
		cost.text = needCoin.ToString();

		SetUpgrade(needCoin);
	}

	/// <summary>
	/// The button is enabled only below the last table level and when the coins cover needCoin. For
	/// example, with 5 entries a level of 4 counts as full, and at level 2 with a cost of 300 it
	/// needs at least 300 coins.
	/// </summary>
	private void SetUpgrade(int needCoin)
	{
		bool upgradeFull = false;

		switch (selected)
		{
			case 1:
				if (DataCtrl.Instance.fireSpeedLv >= (DataCtrl.Instance.fireSpeeds.Count-1))
				{
					upgradeFull = true;
				}
				break;
			case 2:
				if (DataCtrl.Instance.firePowerLv >= (DataCtrl.Instance.firePowers.Count - 1))
				{
					upgradeFull = true;
				}
				break;
			case 3:
				if (DataCtrl.Instance.coinsUpgradeLv >= (DataCtrl.Instance.coinsUpgrades.Count - 1))
				{
					upgradeFull = true;
				}
				break;
			case 4:
				upgradeFull = true;
				break;
			default:
				break;
		}

		if (upgradeFull)
		{
			upgrade.GetComponent<Button>().interactable = false;
		}
		else
		{
			int coinsAmount = DataCtrl.Instance.coinsAmount;
			if (coinsAmount >= needCoin)
			{
				upgrade.GetComponent<Button>().interactable = true;
			}
			else
			{
				upgrade.GetComponent<Button>().interactable = false;
			}
		}

		for (int i = 0; i < selects.Length; i++)
		{
			// selects[i] belongs to tab i+1, so only the chosen tab's marker is shown.
			if (i + 1 == selected)
			{
				selects[i].gameObject.SetActive(true);
			}
			else
			{
				selects[i].gameObject.SetActive(false);
			}
		}

		// The first three tabs are tinted green whenever their next upgrade is affordable,
		// whichever tab is selected. Each lookup indexes the table at the current level, so a
		// level must stay within its table.
		if (DataCtrl.Instance.fireSpeeds[DataCtrl.Instance.fireSpeedLv].cost <= DataCtrl.Instance.coinsAmount)
		{
			selects[0].transform.parent.GetComponent<Image>().color = Color.green;
		}
		else
		{
			selects[0].transform.parent.GetComponent<Image>().color = Color.white;
		}

		if (DataCtrl.Instance.firePowers[DataCtrl.Instance.firePowerLv].cost <= DataCtrl.Instance.coinsAmount)
		{
			selects[1].transform.parent.GetComponent<Image>().color = Color.green;
		}
		else
		{
			selects[1].transform.parent.GetComponent<Image>().color = Color.white;
		}

		if (DataCtrl.Instance.coinsUpgrades[DataCtrl.Instance.coinsUpgradeLv].cost <= DataCtrl.Instance.coinsAmount)
		{
			selects[2].transform.parent.GetComponent<Image>().color = Color.green;
		}
		else
		{
			selects[2].transform.parent.GetComponent<Image>().color = Color.white;
		}
	}

	/// <summary>
	/// No level or coin check is made here, so this depends on SetUpgrade having disabled the
	/// button. For example, fire power at level 2 with a cost of 300 becomes level 3, and 300 coins
	/// are removed. For tab 4 and other values needCoin stays 0.
	/// </summary>
	public void Upgrade()
	{
		int currLv = 0;
		int needCoin = 0;

		switch (selected)
		{
			case 1:
				currLv = DataCtrl.Instance.fireSpeedLv;
				needCoin = DataCtrl.Instance.fireSpeeds[currLv].cost;
				currLv += 1;
				lv.text = "LV:" + currLv;
				DataCtrl.Instance.fireSpeedLv = currLv;
				break;
			case 2:
				currLv = DataCtrl.Instance.firePowerLv;
				needCoin = DataCtrl.Instance.firePowers[currLv].cost;
				currLv += 1;
				lv.text = "LV:" + currLv;
				DataCtrl.Instance.firePowerLv = currLv;
				break;
			case 3:
				currLv = DataCtrl.Instance.coinsUpgradeLv;
				needCoin = DataCtrl.Instance.coinsUpgrades[currLv].cost;
				currLv += 1;
				lv.text = "LV:" + currLv;
				DataCtrl.Instance.coinsUpgradeLv = currLv;
				break;
			default:
				break;
		}

		GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoins(-needCoin, false);

		GameObject.Find("Canvas").GetComponent<UICtrl>().SaveData();

		// Re-reading the tab refreshes the texts, the button state and the tints for the new level
		// and balance.
		OnBtnFunc(selected);
	}

	public void AnimOut()
	{
		// Sets state 1, which StartAminEvent.AnimOut triggers when play begins.
		GetComponent<Animator>().SetInteger("AnimState", 1);
	}
}
