/*
 * Runs a six-second revive countdown and starts a rewarded ad if the player accepts. Update drains
 * the progress ring and shows the "no thanks" option in the last three seconds. On timeout it ends
 * the game. After Reveie it waits on the shared ad-closed flag: 1 resumes play with pools, shake
 * and boss skills cleared, and -1 shows the game over.
 */
using UnityEngine;
using UnityEngine.UI;
using Polymer;

public class Revive : MonoBehaviour
{
	public Image progress;
	public GameObject noThanks;

	float timeCount;
	bool isRevive = false;

	// Use this for initialization
	void Start()
	{
		AudioCtrl.Instance.PlaySfx(AudioType.UICOUNTDOWN);

		noThanks.SetActive(false);
		timeCount = 6f;
		progress.fillAmount = 1f;
	}

	void SetProgress(float fill, float time)
	{
		progress.fillAmount = fill;
	}

	// Update is called once per frame
	void Update()
	{
		if (!isRevive)
		{
			// Unscaled time keeps the countdown running even when game time scale is paused.
			timeCount -= Time.unscaledDeltaTime;
			// Each frame removes dt/6 of the fill, so it drops from 1 to 0 over the six seconds.
			SetProgress(progress.fillAmount - Time.unscaledDeltaTime / 6f, timeCount);

			if (timeCount <= 0)
			{
				NoThanks();
			}

			if (!noThanks.activeInHierarchy && timeCount <= 3)
			{
				noThanks.SetActive(true);
			}
		}
		else if (gotoMain.isRewarAdClosed == 1)
		{
			// The flag is reset before it is acted on, so a single ad close triggers the revive
			// once.
			gotoMain.isRewarAdClosed = 0;

			if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.BOSSGAMGING)
			{
				AudioCtrl.Instance.ResumeBgm(AudioType.BGMBOSS);
			}
			else
			{
				AudioCtrl.Instance.ResumeBgm(AudioType.BGMNORMAL);
			}

			GameObject.Find("OverPanel").GetComponent<OverPanel>().Show(OverType.NONE);
			BulletsPool.Instance.clear();
			EnemysPool.Instance.clear();
			ParticlePool.Instance.clear();
			ShakeCtrl.Instance.clear();
			GameObject.Find("BossObject").GetComponent<BossCtrl>().ReleaseAllSkills();
		}
		else if (gotoMain.isRewarAdClosed == -1)
		{
			// -1 is the other closed-ad outcome, which skips the revive and goes straight to game
			// over.
			gotoMain.isRewarAdClosed = 0;
			GameObject.Find("OverPanel").GetComponent<OverPanel>().Show(OverType.OVER);
		}
	}

	public void Reveie()
	{
		isRevive = true;
		AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		AudioCtrl.Instance.StopSfx(AudioType.UICOUNTDOWN);

		PolyBaseApi.showRewardAd(gotoMain.ad_reward);
	}

	public void NoThanks()
	{
		AudioCtrl.Instance.StopSfx(AudioType.UICOUNTDOWN);
		AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		GameObject.Find("OverPanel").GetComponent<OverPanel>().Show(OverType.OVER);
	}
}
