/*
 * Wraps a pooled slot that holds one child for each scene for normal enemies and one child for
 * each enemyId for boss enemies. Init activates the matching child, moves it into place and passes
 * the data to its Enemy. The other methods forward calls to that child. Remove hides every child
 * and clears the chosen child's velocity and gravity so the slot can be reused, then turns the
 * slot off.
 */
using UnityEngine;

public class EnemyObject : MonoBehaviour
{
    public GameObject[] enemyObj;   
    public GameObject[] specialObj; 
    GameObject obj;

    public void Init(EnemyData enemyData){
        if(!enemyData.isBossEnemy){
            if(enemyObj[DataCtrl.Instance.currentScene]){
                obj = enemyObj[DataCtrl.Instance.currentScene];
            }
        }else{
            if(specialObj[enemyData.enemyId]){
                obj = specialObj[enemyData.enemyId];
                //炸弹、冰冻、双倍、狂暴，A类型小怪
                if(enemyData.enemyId < 4)
                {
                    // Ids below 4 are forced to size 0, so Enemy kills them without splitting and
                    // runs their boss effect and coin payout.
                    enemyData.size = 0;
                }
            }
        }
        obj.SetActive(true);
        obj.transform.position = enemyData.initPos;
        obj.GetComponent<Enemy>().Init(enemyData);
    }

    private void HideEnemy(){
        for(int i=0;i<specialObj.Length;i++){
            if(specialObj[i]){
                specialObj[i].SetActive(false);
            }
            
        }
        for(int j=0;j<enemyObj.Length;j++){
            if(enemyObj[j]){
                enemyObj[j].SetActive(false);
            }
            
        }
    }
    public void Remove(){
        HideEnemy();
        obj.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
        obj.GetComponent<Rigidbody>().useGravity = false;
        gameObject.SetActive(false);
    }

    public void BoomRemove(){
        obj.GetComponent<Enemy>().CheckBoomRemove();
    }

    public void Ice(){
        obj.GetComponent<Enemy>().Ice();
    }

    public void ReleaseIce(){
        obj.GetComponent<Enemy>().ReleaseIce();
    }
}
