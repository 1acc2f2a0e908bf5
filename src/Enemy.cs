/*
 * Drives one numbered enemy ball. Init sets its physics and starting number. Each bullet hit
 * subtracts the current fire power, adds score and recolors the ball. At zero, a larger enemy
 * splits through MyGame, while a size-0 enemy pays out coins and, if it is a boss enemy, starts a
 * board-wide effect picked by enemyId. The enemy drifts without gravity until it is moveDis away
 * from its start x, then falls. Freezing pins its position each frame until ReleaseIce launches it
 * again. Removal is handed to the parent EnemyObject.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using DG.Tweening;

public class Enemy : MonoBehaviour
{
    public GameObject numObj;
    private EnemyData eData;
    private float currNum;
    private Vector3 scale;
    private Vector3 icedPos;
    private bool isIced;

    /// <summary>
    /// These are eight tint bands. SetNumber picks one by comparing the shown number with the
    /// scaled DPS.
    /// </summary>
    Color[] enemyColors = {
        new Color(166/255f, 153/255f, 41/255f),
        new Color(119/255f, 181/255f, 41/255f),
        new Color(53/255f, 163/255f, 69/255f),
        new Color(35/255f, 136/255f, 104/255f),
        new Color(25/255f, 112/255f, 137/255f),
        new Color(81/255f, 80/255f, 202/255f),
        new Color(130/255f, 34/255f, 143/255f),
        new Color(172/255f, 39/255f, 38/255f)
    };

    public void Init(EnemyData enemyData){
        scale = transform.localScale;
        isIced = false;
        eData = enemyData;
        numObj.transform.position = transform.position;
        // With a moveDis of zero or less, the enemy falls at once. Otherwise Update turns gravity
        // on after enough sideways travel.
        if(eData.moveDis <=0){
            GetComponent<Rigidbody>().useGravity = true;
        }
        GetComponent<Rigidbody>().angularVelocity = eData.rSpeed;
        GetComponent<Rigidbody>().velocity = eData.hSpeed;
        SetNumber(eData.num);
    }

    private void SetNumber(float num){
        currNum = num;
        // Rounding up means a leftover 0.3 still shows as 1 rather than 0.
        int shownNum=Mathf.CeilToInt(currNum);
        numObj.GetComponent<TextMesh>().text = UtilsCtrl.Instance.FormatNum(shownNum);

        if(!eData.isBossEnemy){
            // Each band covers DPS*normalDpsRate/8. Example: DPS 100 and rate 2 give changeNum 25,
            // so a shown 60 lands in band 2, and 200 or more clamps to the last band. Boss enemies
            // keep their own material color.
            float changeNum = DataCtrl.Instance.GetDps() * float.Parse(DataCtrl.Instance.commonData.normalDpsRate, CultureInfo.InvariantCulture)/(enemyColors.Length); 
            int changeIndex = Mathf.FloorToInt(shownNum/changeNum);
            if(changeIndex >= enemyColors.Length){
                changeIndex = enemyColors.Length -1;
            }
            GetComponent<MeshRenderer>().materials[0].color = enemyColors[changeIndex];
        }
        
    }

    private void Update(){
        // Pinning the position every frame cancels any movement from physics while frozen.
        if(isIced){
            transform.position = icedPos;
        }
        numObj.transform.position = transform.position;

        if(!GetComponent<Rigidbody>().useGravity){
            if(Mathf.Abs(transform.position.x-eData.initPos.x)>= eData.moveDis){
                GetComponent<Rigidbody>().useGravity = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == "Bullet"){
            AudioCtrl.Instance.PlaySfx(AudioType.IMPACKSTONE);
            // Damage is the power of the current fire power level. A mad boss multiplies it by
            // bonusBalls[2].param1.
            float power = DataCtrl.Instance.firePowers[DataCtrl.Instance.firePowerLv].power;
            if(eData.isBossEnemy && GameObject.Find("BossObject").GetComponent<BossCtrl>().IsMad()){
                power = power * DataCtrl.Instance.bonusBalls[2].param1;
            }
            currNum =currNum - power;
            // The full power is reported and scored even when it is more than the remaining
            // number, because clamping to zero only happens afterwards.
            GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetEnemyNumKilled(power,false);
            if(currNum<0){
                currNum=0;
            }
            SetNumber(currNum);
            GameObject.Find("Canvas").GetComponent<UICtrl>().AddScore(power);
            // In double mode the same power is scored a second time.
            if(eData.isBossEnemy && GameObject.Find("BossObject").GetComponent<BossCtrl>().IsDouble()){
                GameObject.Find("Canvas").GetComponent<UICtrl>().AddScore(power);
            }
            // Scale is reset and the pulse starts only when no tween is running, so hits that land
            // during the 0.04-second pulse do not stack the scaling.
            if(!DOTween.IsTweening(transform)){
                transform.localScale = scale;
                Sequence s = DOTween.Sequence();
                s.Append(transform.DOScale(scale*1.2f,0.02f));
                s.Append(transform.DOScale(scale,0.02f));
                s.Play();
            }
            // The hit particle appears where the bullet is and is turned by the angle between the
            // enemy and the bullet.
            GameObject particle=ParticlePool.Instance.GetPooledObject(other.gameObject.transform.position,1,eData.size);
            Vector3 ptAngle=particle.transform.eulerAngles;
            ptAngle.z=UtilsCtrl.Instance.GetAngle(transform.position,other.gameObject.transform.position);
            particle.transform.eulerAngles=ptAngle;
            particle.SetActive(true);

            
            if(currNum <= 0){
                if(eData.size == 0){
                    AudioCtrl.Instance.PlaySfx(AudioType.BOOMS);
                    ShakeCtrl.Instance.Shake(ShakeType.BG,new Vector3(-0.1f,0.1f,0),10);

                }else if(eData.size == 1){
                    AudioCtrl.Instance.PlaySfx(AudioType.BOOMM);
                    ShakeCtrl.Instance.Shake(ShakeType.BG,new Vector3(-0.12f,0.12f,0),10);
                    
                }else if(eData.size == 2){
                    AudioCtrl.Instance.PlaySfx(AudioType.BOOML);
                    ShakeCtrl.Instance.Shake(ShakeType.BG,new Vector3(-0.14f,0.14f,0),10);
                }
                GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetEnemyKilled(false,eData.size);
                
                // The split uses the original eData.num, not the remaining number, which is zero
                // at this point.
                if(eData.size >0){
                    GameObject.Find("ScriptsMgr").GetComponent<MyGame>().splitEnemy(transform.position,eData.num,eData.size,eData.isBossEnemy);
                }else{
                    UtilsCtrl.Instance.Vibrate();
                    // When a normal size-0 enemy dies, MyGame is asked to create another enemy.
                    if(!eData.isBossEnemy){
                        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().createEnemy(0, new Vector3());
                    }else{
                        // Id 0 clears the pooled enemies with a strong shake. Id 1 freezes the
                        // boss and the pooled enemies. Ids 2 and 3 switch the boss into the mad
                        // and double modes that the hit code above checks.
                        switch(eData.enemyId)
                        {
                            case 0:
                                ShakeCtrl.Instance.Shake(ShakeType.BG,new Vector3(-0.2f,0.2f,0),10);
                                ParticlePool.Instance.Boom();
                                EnemysPool.Instance.boomClear();
                                break;
                            case 1:
                                GameObject.Find("BossObject").GetComponent<BossCtrl>().Ice();
                                ParticlePool.Instance.Ice();
                                EnemysPool.Instance.ice();
                                break;
                            case 2:
                                GameObject.Find("BossObject").GetComponent<BossCtrl>().Mad();
                                ParticlePool.Instance.Mad();
                                break;
                            case 3:
                                GameObject.Find("BossObject").GetComponent<BossCtrl>().Double();
                                ParticlePool.Instance.Double();
                                break;
                            default:
                                break;
                        }
                    }
                    

                    //判断双倍金币
                    float coinNum = eData.num;
                    // Coins double only when the original number falls between lowRate*DPS and
                    // highRate*DPS. Example: with rates 0.5 and 3 and a DPS of 100, numbers from
                    // 50 to 300 double.
                    if(eData.isBossEnemy && GameObject.Find("BossObject").GetComponent<BossCtrl>().IsDouble()){
                        if(eData.num >= DataCtrl.Instance.bonusBalls[3].lowRate * DataCtrl.Instance.GetDps()){
                            if(eData.num <= DataCtrl.Instance.bonusBalls[3].highRate * DataCtrl.Instance.GetDps()){
                                coinNum *= 2.0f;
                            }
                        }
                    }
                    //判断暴击金币
                    bool isBaoji = Random.Range(0f,100f)/100.0f < float.Parse(DataCtrl.Instance.commonData.coinsBaojiRate, CultureInfo.InvariantCulture);
                    
                    // The crit flag comes from a random fraction between 0 and 1 compared with
                    // coinsBaojiRate. The same flag goes to coin creation and to the coin
                    // particle's extra effect.
                    GameObject.Find("ScriptsMgr").GetComponent<MyGame>().createCoins(coinNum,transform.position,isBaoji);
                    ParticlePool.Instance.SetCoinsExtra(isBaoji);
                    GameObject coinsBoom = ParticlePool.Instance.GetPooledObject(transform.position,2,eData.size);
                    coinsBoom.SetActive(true);
                    
                }
                // This runs after either a split or a payout, so every enemy that reaches zero is
                // removed exactly once here.
                Remove();
            }
        }
    }

    /// <summary>
    /// Landing feedback grows with size: a louder sound and a bigger shake of the front platform.
    /// </summary>
    private void OnCollisionEnter(Collision collision){
        if(collision.gameObject.tag =="Ground"){
            if(eData.size == 0){
                AudioCtrl.Instance.PlaySfx(AudioType.HITS);
                ShakeCtrl.Instance.Shake(ShakeType.FRONTPLAT,new Vector3(0.007f,-0.007f,0),10);
            }else if(eData.size == 1){
                AudioCtrl.Instance.PlaySfx(AudioType.HITM);
                ShakeCtrl.Instance.Shake(ShakeType.FRONTPLAT,new Vector3(0.009f,-0.009f,0),10);
            }
            else if(eData.size == 2){
                AudioCtrl.Instance.PlaySfx(AudioType.HITL);
                ShakeCtrl.Instance.Shake(ShakeType.FRONTPLAT,new Vector3(0.011f,-0.011f,0),10);
            }
            GameObject particle=ParticlePool.Instance.GetPooledObject(transform.position,3,eData.size);
            particle.SetActive(true);
        }
    }

    /// <summary>
    /// Boss enemies leave particle type 4 and other enemies type 0. The parent EnemyObject then
    /// hides and resets the slot.
    /// </summary>
    private void Remove(){
        GameObject particle=null;
        if(eData.isBossEnemy){
            particle=ParticlePool.Instance.GetPooledObject(transform.position,4,eData.size);
        }else{
            particle=ParticlePool.Instance.GetPooledObject(transform.position,0,eData.size);
        }
        particle.SetActive(true);
        gameObject.transform.parent.gameObject.GetComponent<EnemyObject>().Remove();
    }

    /// <summary>
    /// This lets EnemyObject remove the enemy without awarding any score, splits or coins.
    /// </summary>
    public void CheckBoomRemove(){
        Remove();
    }

    public void Ice(){
        icedPos = transform.position;
        isIced = true;
        // The rigidbody is put to sleep while frozen, and Update also holds the stored position.
        gameObject.GetComponent<Rigidbody>().Sleep();
    }

    public void ReleaseIce(){
        if(isIced){
            gameObject.GetComponent<Rigidbody>().WakeUp();
            isIced = false;
            float yspeed =0;
            // Enemies at or above y=0 get a small upward push. Lower ones get more, for example
            // y=-2 gives 2.7. The horizontal speed from the data is kept.
            if(transform.position.y >=0){
                yspeed=0.5f;
            }else{
                yspeed = -transform.position.y+0.7f;
            }
            GetComponent<Rigidbody>().velocity = new Vector3(eData.hSpeed.x,yspeed,0);
        }
        
    }
}
