/*
 * Shows the skin picker panel and switches the game's background theme. OnBtnSkin swaps the
 * background sprite and the theme, effect and front objects for the old and new index. It stores
 * the choice in DataCtrl and moves a selection marker. animState tracks the panel: -1 hidden, 0
 * shown, 1 closing. An animation callback hides the panel.
 */
using UnityEngine;
using DG.Tweening;

public class SkinAnimEvent : MonoBehaviour
{
	public GameObject background;
	public GameObject selected;
	public GameObject[] themes;
	public GameObject[] effects;
	public GameObject[] skins;
	public Sprite[] sprite;
	public GameObject[] fronts;

	private int currScene;
	private int animState = -1;

	void Start()
	{
		currScene = DataCtrl.Instance.currentScene;
		showSelected();
	}

	public void BtnSkins()
	{
		// Clicks are ignored while the close animation is playing.
		if (animState == 1)
		{
			return;
		}

		AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		if (animState == -1)
		{
			animState = 0;
			gameObject.SetActive(true);
		}
		else
		{
			animState = 1;
			GetComponent<Animator>().SetInteger("AnimState", animState);
		}
	}

	public void OnBtnSkin(int skinNum)
	{
		// Only skins with a sprite are selectable, and picking the current one does nothing. Null
		// theme, effect and front entries are skipped. All four arrays must cover skinNum.
		if (sprite[skinNum] && currScene != skinNum)
		{
			AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
			if (sprite[skinNum])
			{
				background.GetComponent<SpriteRenderer>().sprite = sprite[skinNum];
			}

			if (themes[currScene])
			{
				themes[currScene].SetActive(false);
			}
			if (effects[currScene])
			{
				effects[currScene].SetActive(false);
			}
			if (fronts[currScene])
			{
				fronts[currScene].SetActive(false);
			}


			currScene = skinNum;
			if (themes[currScene])
			{
				themes[currScene].SetActive(true);
			}
			if (effects[currScene])
			{
				effects[currScene].SetActive(true);
			}
			if (fronts[currScene])
			{
				fronts[currScene].SetActive(true);
			}

			DataCtrl.Instance.currentScene = currScene;
			DataCtrl.Instance.WriteUserLocalData();

			// Skin 2 has a continuous sound, which starts on entering that skin and stops on
			// leaving it.
			if (currScene == 2)
			{
				AudioCtrl.Instance.PlaySfx(AudioType.WCMAN);
			}
			else
			{
				AudioCtrl.Instance.StopSfx(AudioType.WCMAN);
			}


			showSelected();
		}
	}

	void showSelected()
	{
		// Tweens the marker to the chosen skin button over 0.1 seconds.
		selected.transform.DOMove(skins[currScene].transform.position, 0.1f, false);
	}

	public void AnimFunc(int state)
	{
		// Called when the close animation ends. It resets the state so the next BtnSkins reopens
		// the panel.
		animState = -1;
		gameObject.SetActive(false);
	}

	public void AnimOut()
	{
		if (animState == 0)
		{
			animState = 1;
			GetComponent<Animator>().SetInteger("AnimState", animState);
		}
	}
}
