using UnityEngine;

public class RankList : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void onBntRank()
	{
		AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		GameManager.Instance.ShowLeaderboardUI();
	}
}
