/*
 * Sequences the start screen animation with the game status. Event 0 closes the settings state,
 * sets READY and starts the next animation step. Event 1 sets GAMING and plays the launch sound
 * for skin 2. AnimOut moves to state 2 and closes the upgrade, settings and skins panels. GameOver
 * moves to state 3.
 */
using UnityEngine;

public class StartAminEvent : MonoBehaviour
{
	void AnimFunc(int state)
	{
		switch (state)
		{
			case 0:
				GameObject.Find("Canvas/StartObject/Settings").GetComponent<SettingAnimEvent>().SetSettingState(SettingState.CLOSED);
				GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.READY);
				GetComponent<Animator>().SetInteger("AnimState", 1);
				break;
			case 1:
				GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.GAMING);
				if (DataCtrl.Instance.currentScene == 2)
				{
					AudioCtrl.Instance.PlaySfx(AudioType.WCBEGIN);
				}
				break;
			default:
				break;
		}
	}

	public void AnimOut()
	{
		GetComponent<Animator>().SetInteger("AnimState", 2);

		GameObject.Find("Canvas/StartObject/UpgradeObject").GetComponent<UpgradeAnimEvent>().AnimOut();
		GameObject.Find("Canvas/StartObject/Settings").GetComponent<SettingAnimEvent>().AnimOut();
		// The skins panel is looked up first because it may not be found, for example when it is
		// inactive.
		if (GameObject.Find("Canvas/SkinsObject"))
		{
			GameObject.Find("Canvas/SkinsObject").GetComponent<SkinAnimEvent>().AnimOut();
		}
	}

	public void GameOver()
	{
		GetComponent<Animator>().SetInteger("AnimState", 3);
	}
}
