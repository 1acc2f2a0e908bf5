/*
 * Shows the coins earned in the run on the end screen and offers to double them through a rewarded
 * ad. Start saves data and shows the coins, and hides the double button when there are none or no
 * rewarded ad is ready. DoubleCoins requests the ad, and Update polls a shared ad-closed flag to
 * grant the bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using Polymer;

public class Over : MonoBehaviour
{
	public Text gameCoins;
	public GameObject doubleCoins;

	private int currCoins;
	// Use this for initialization
	void Start()
	{
		AudioCtrl.Instance.PlaySfx(AudioType.UICOUNT);

		if (UtilsCtrl.Instance.CanShowInstAds())
		{
			PolyBaseApi.showIntersitialAd(gotoMain.ad_int);
		}

		GameObject.Find("Canvas").GetComponent<UICtrl>().SaveData();
		currCoins = GameObject.Find("Canvas").GetComponent<UICtrl>().GetCurrCoins();
		gameCoins.text = currCoins.ToString();
		if(currCoins == 0)
        {
			doubleCoins.SetActive(false);
		}

		//没有广告
		if (!PolyBaseApi.isRewardReady())
		{
			doubleCoins.SetActive(false);
		}
	}

	public void Restart()
	{
		AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		UtilsCtrl.Instance.Restart();
	}

	void Update()
	{
		if (gotoMain.isRewarAdClosed == 1)
		{
			// The flag is reset first so one closed ad grants the bonus once. The run's coins are
			// then added again, which doubles them, saved, and the button is hidden.
			gotoMain.isRewarAdClosed = 0;
			GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoins(currCoins, true);
			DataCtrl.Instance.coinsAmount += currCoins;
			DataCtrl.Instance.WriteUserLocalData();
			currCoins = GameObject.Find("Canvas").GetComponent<UICtrl>().GetCurrCoins();
			gameCoins.text = currCoins.ToString();
			doubleCoins.SetActive(false);
		}
	}

	public void DoubleCoins()
	{
		AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);

		PolyBaseApi.showRewardAd(gotoMain.ad_double);
	}
}
