/*
 * Drives the settings menu animation and its vibrate and sound toggles, which are stored in
 * DataCtrl. settingState guards the toggles so they change only while the menu is fully OPENED.
 * animState is the value passed to the Animator. Animation callbacks through AnimFunc move OPENING
 * to OPENED and CLOSING to CLOSED. StartAminEvent sets CLOSED after its intro and calls AnimOut
 * when play begins.
 */
using UnityEngine;

public enum SettingState
{
	OPENING,
	OPENED,
	CLOSING,
	CLOSED
}

public class SettingAnimEvent : MonoBehaviour
{
	/// <summary>
	/// The value sent to the Animator: -1 idle, 1 opening or open, 2 closing.
	/// </summary>
	private int animState;

	SettingState settingState;

	public GameObject vibrate;
	public GameObject sound;

	public Sprite vibrateSprite;
	public Sprite vibrateOffSprite;
	public Sprite soundSprite;
	public Sprite soundOffSprite;

	// Use this for initialization
	void Start()
	{
		animState = -1;
		// The menu starts as OPENING, so no toggle works until another script sets a new state.
		settingState = SettingState.OPENING;
		SetButtonImage("all");
	}

	public void SetSettingState(SettingState state)
	{
		settingState = state;
	}

	/// <summary>
	/// Code 0 marks the menu opened. Code 1 marks it closed and resets animState, so BtnSettings
	/// can open it again.
	/// </summary>
	void AnimFunc(int state)
	{
		switch (state)
		{
			case 0:
				settingState = SettingState.OPENED;
				break;
			case 1:
				settingState = SettingState.CLOSED;
				animState = -1;
				break;
			default:
				break;
		}
	}

	public void AnimOut()
	{
		// Closes the menu only if it was opened through BtnSettings.
		if (animState == 1)
		{
			animState = 2;
			GetComponent<Animator>().SetInteger("AnimState", animState);
		}
	}

	/// <summary>
	/// A stored value of 0 means on. Besides the sprite, the sound branch also starts or stops the
	/// normal background music, so the audio follows the setting.
	/// </summary>
	void SetButtonImage(string btnName = "all")
	{
		if (btnName == "vibrate" || btnName == "all")
		{
			if (DataCtrl.Instance.vibrate == 0)
			{
				vibrate.GetComponent<UnityEngine.UI.Image>().sprite = vibrateSprite;
			}
			else
			{
				vibrate.GetComponent<UnityEngine.UI.Image>().sprite = vibrateOffSprite;
			}
		}
		if (btnName == "sound" || btnName == "all")
		{
			if (DataCtrl.Instance.sountOff == 0)
			{
				sound.GetComponent<UnityEngine.UI.Image>().sprite = soundSprite;
				AudioCtrl.Instance.PlayBgm(AudioType.BGMNORMAL);
			}
			else
			{
				sound.GetComponent<UnityEngine.UI.Image>().sprite = soundOffSprite;
				AudioCtrl.Instance.StopSfx(AudioType.BGMNORMAL);
			}
		}
	}

	public void BtnSettings()
	{
		// Clicks are ignored while the close animation runs. In OPENING or CLOSING the click only
		// plays a sound.
		if (animState == 2)
		{
			return;
		}


		AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		if (settingState == SettingState.CLOSED)
		{
			settingState = SettingState.OPENING;
			animState = 1;
			GetComponent<Animator>().SetInteger("AnimState", animState);
		}
		else if (settingState == SettingState.OPENED)
		{
			settingState = SettingState.CLOSING;
			animState = 2;
			GetComponent<Animator>().SetInteger("AnimState", animState);
		}
	}

	public void BtnVibrate()
	{
		AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		// The value is flipped and saved only when the menu is open. The icon is refreshed in
		// every case.
		if (settingState == SettingState.OPENED)
		{
			if (DataCtrl.Instance.vibrate == 0)
			{
				DataCtrl.Instance.vibrate = 1;
			}
			else
			{
				DataCtrl.Instance.vibrate = 0;
			}
			DataCtrl.Instance.WriteUserLocalData();
		}

		SetButtonImage("vibrate");
	}

	public void BtnSound()
	{
		AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		// Sound is flipped the same way as vibrate. SetButtonImage then applies the new value to
		// the music.
		if (settingState == SettingState.OPENED)
		{
			if (DataCtrl.Instance.sountOff == 0)
			{
				DataCtrl.Instance.sountOff = 1;
			}
			else
			{
				DataCtrl.Instance.sountOff = 0;
			}


			DataCtrl.Instance.WriteUserLocalData();
		}

		SetButtonImage("sound");
	}
}
