/*
 * Moves the firing emitter toward a target x and spawns pooled bullets at a rate derived from the
 * saved fire speed. SetBullets must run before Move turns movement on. It turns fire speed into
 * per-second emission slots, with a bullet count and centred x offsets for each slot. Move sets
 * the target and starts or stops the shoot sound. Update steps toward the target and, once each
 * slot interval, fires the next slot's bullets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class Emitter : MonoBehaviour
{
    public GameObject bulletPosObj;

    private float speed;
    private bool canMove;

    /// <summary>
    /// Horizontal gap between bullets fired in the same slot; it is also the margin kept from the
    /// screen borders.
    /// </summary>
    private float bulletDis = 0.02f;
    private float fsTime;
    private int[] emits;

    private float nextEmit;

    private float targetPosX;

    private int bulletIndex;

    private bool bulletInit;

    List<float[]> bulletOffsetX = new List<float[]>();

    void Start()
    {
        speed = float.Parse(DataCtrl.Instance.commonData.emitterMoveSpeed, CultureInfo.InvariantCulture);
    }

    public void SetBullets()
    {
        if (bulletInit)
        {
            return;
        }
        //得到当前子弹的个数；

        int currSpeed = DataCtrl.Instance.GetCurrFireSpeed();
        // Fire speed above fsMax does not shorten the interval: there are at most fsMax slots, one
        // every 1/fsMax seconds.
        if (currSpeed <= DataCtrl.Instance.commonData.fsMax)
        {
            fsTime = 1f / currSpeed;
            emits = new int[currSpeed];
        }
        else
        {
            fsTime = 1f / DataCtrl.Instance.commonData.fsMax;
            emits = new int[DataCtrl.Instance.commonData.fsMax];
        }

        for (int i = 0; i < emits.Length; i++)
        {
            emits[i] = 0;
        }

        int partOne = 0;
        int partTwo = 0;
        int partIndex = 0;
        // The first fsMax bullets give each slot one bullet; extra bullets go to even slots 0, 2,
        // 4 and then wrap to odd slots. With fsMax 5 and speed 8, emits becomes [2,1,2,1,2].
        for (int i = 0; i < currSpeed; i++)
        {
            if (partOne < DataCtrl.Instance.commonData.fsMax)
            {
                partIndex = partOne++;
            }
            else
            {
                if (partTwo < DataCtrl.Instance.commonData.fsMax)
                {
                    partIndex = partTwo;
                    partTwo += 2;
                    if (partTwo >= DataCtrl.Instance.commonData.fsMax)
                    {
                        // Alternates between the even run and the odd run, so extra bullets stay
                        // spread across the cycle.
                        partTwo = (partTwo % 2 == 0) ? 1 : 0;
                    }
                }
            }

            emits[partIndex]++;
        }

        for (int i = 0; i < emits.Length; i++)
        {
            int loop = emits[i];
            // Spreads a slot's bullets symmetrically about zero: 2 bullets get offsets 0.01 and
            // -0.01, 3 get 0.02, 0 and -0.02, and 1 gets 0.
            float bulletsOffsetX = (loop - 1) * bulletDis;
            float bulletsStartOffsetX = bulletsOffsetX / 2;
            float[] arr = new float[loop];
            for (int j = 0; j < loop; j++)
            {
                arr[j] = bulletsStartOffsetX - bulletDis * j;
            }
            bulletOffsetX.Add(arr);
        }
    }

    public void Move(bool isCanMove, float tPosX)
    {
        canMove = isCanMove;
        if (canMove == true)
        {
            AudioCtrl.Instance.PlaySfx(AudioType.SHOOT);
            // The clamp treats leftBorder as the largest allowed x and rightBorder as the
            // smallest, each adjusted by bulletDis.
            if (tPosX > (UtilsCtrl.Instance.screenEdge.leftBorder - bulletDis))
            {
                tPosX = UtilsCtrl.Instance.screenEdge.leftBorder - bulletDis;
            }
            else if (tPosX < (UtilsCtrl.Instance.screenEdge.rightBorder + bulletDis))
            {
                tPosX = UtilsCtrl.Instance.screenEdge.rightBorder + bulletDis;
            }
            targetPosX = tPosX;
        }
        else
        {
            AudioCtrl.Instance.StopSfx(AudioType.SHOOT);
        }
    }

    void Update()
    {
        if (canMove)
        {
            Vector3 pos = transform.position;
            if (transform.position.x < targetPosX)
            {
                // Moves a fixed speed per frame, not scaled by frame time, and stops exactly on
                // the target.
                pos.x += speed;
                if (pos.x > targetPosX)
                {
                    pos.x = targetPosX;
                }
                transform.position = pos;
            }
            else if (transform.position.x > targetPosX)
            {
                pos.x -= speed;
                if (pos.x < targetPosX)
                {
                    pos.x = targetPosX;
                }
                transform.position = pos;
            }

            if (Time.time > nextEmit)
            {
                nextEmit = Time.time + fsTime;

                // Fires the slots in turn; when the pool returns null, that bullet is skipped.
                int index = bulletIndex % emits.Length;
                for (int i = 0; i < emits[index]; i++)
                {

                    GameObject bullet = BulletsPool.Instance.GetPooledObject();
                    if (bullet != null)
                    {
                        bullet.GetComponent<Bullet>().Init(bulletPosObj.transform.position.x + bulletOffsetX[index][i], bulletPosObj.transform.position);
                        bullet.SetActive(true);
                    }
                }

                bulletIndex++;
            }

        }
    }
}
