/*
 * Switches the pause and game-over panel and sets the game status to match. NONE hides the panel
 * and resumes into BOSSREADY, BOSSING or GAMING, chosen by boss mode. PAUSE pauses the music for
 * that mode and shows the pause view. OVER stops the music, plays the start object's game-over
 * animation and shows the over view.
 */
using UnityEngine;

public enum OverType
{
	NONE,
	PAUSE,
	OVER
}

public class OverPanel : MonoBehaviour
{
	public GameObject pauseObj;
	public GameObject overObj;

	public void Show(OverType overType)
	{
		GameStatus newStatus = GameStatus.IDEL;
		if (overType == OverType.NONE)
		{
			gameObject.SetActive(false);

			if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.READY)
			{
				newStatus = GameStatus.BOSSREADY;
			}
			else if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.BOSSGAMGING)
			{
				newStatus = GameStatus.BOSSING;
			}
			else
			{
				newStatus = GameStatus.GAMING;
			}
		}
		else
		{
			gameObject.SetActive(true);
			if (overType == OverType.PAUSE)
			{
				if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.BOSSGAMGING)
				{
					AudioCtrl.Instance.PauseBgm(AudioType.BGMBOSS);
				}
				else
				{
					AudioCtrl.Instance.PauseBgm(AudioType.BGMNORMAL);
				}

				newStatus = GameStatus.GAMEPAUSE;
				
				//没有广告
				if(!Polymer.PolyBaseApi.isRewardReady())
                {
					// With no rewarded ad ready, the pause view is skipped and the call recurses
					// into the over state. The return keeps GAMEPAUSE from overwriting the
					// GAMEOVER status that the recursive call has already set.
					Show(OverType.OVER);
					return;
                }

				pauseObj.SetActive(true);
				overObj.SetActive(false);
			}
			else if (overType == OverType.OVER)
			{
				AudioCtrl.Instance.StopBgm();
				newStatus = GameStatus.GAMEOVER;
				GameObject.Find("Canvas/StartObject").GetComponent<StartAminEvent>().GameOver();
				pauseObj.SetActive(false);
				overObj.SetActive(true);
			}
		}
		GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(newStatus);
	}
}
