/*
 * Handles trigger contacts on the emitter while the game is in a playing or boss status. An enemy
 * contact spends a revive and pauses with the over panel, or ends the run when no revives remain.
 * A gold object adds its coins to the round's count and is deactivated.
 */
using UnityEngine;

public class EmitterCollision : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        // Contacts in any other status are ignored.
        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.GAMING || GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.BOSSREADY || GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.BOSSCOMMING || GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.BOSSING)
        {
            if (other.gameObject.tag == "Enemy")
            {
                AudioCtrl.Instance.PlaySfx(AudioType.IMPACKAIR);
                if (UtilsCtrl.Instance.reviveTimes > 0)
                {
                    UtilsCtrl.Instance.reviveTimes--;
                    GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>().Show(OverType.PAUSE);
                }
                else
                {
                    GameObject.Find("Canvas/StartObject").transform.Find("OverPanel").GetComponent<OverPanel>().Show(OverType.OVER);
                }
            }

            if (other.gameObject.tag == "Gold")
            {
                AudioCtrl.Instance.PlaySfx(AudioType.COINPICK);
                GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoins(other.gameObject.GetComponent<Coin>().GetCoins(), true);
                other.gameObject.SetActive(false);
            }
        }
    }
}
