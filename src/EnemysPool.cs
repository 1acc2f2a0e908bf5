/*
 * Pools enemy objects in three size lists and runs group actions on every live enemy. Start fills
 * lists 0, 1 and 2 from the small, medium and large prefabs. GetPooledObject(size) reuses an
 * inactive copy of that size or grows the list. clear, boomClear, ice and releaseIce each walk all
 * three lists and call the matching EnemyObject method on active entries only; clear also resets
 * MyGame's counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemysPool : MonoBehaviour
{
    private static EnemysPool enemysPoolInstance;
    public GameObject enemyLPrefab;
    public GameObject enemyMPrefab;
    public GameObject enemySPrefab;
    private bool lockPoolSize = false;
    private int currentIndex = 0;
    private List<GameObject> enemyObjects;
    /// <summary>
    /// The array index is the enemy size used by GetPooledObject, and enemyObjects holds the prefab
    /// for each index in the same order.
    /// </summary>
    private List<GameObject> []pooledEnemy = { new List<GameObject>(),new List<GameObject>(),new List<GameObject>()};
    private int pooledAmount = 15;

    public static EnemysPool Instance
    {
        get
        {
            return enemysPoolInstance;
        }
    }

    void Awake()
    {
        enemysPoolInstance = this;
    }

    void Start()
    {
        enemyObjects = new List<GameObject>();
        enemyObjects.Add(enemySPrefab);
        enemyObjects.Add(enemyMPrefab);
        enemyObjects.Add(enemyLPrefab);
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject eo = Instantiate(enemySPrefab);
            eo.transform.SetParent(transform);
            eo.SetActive(false);
            pooledEnemy[0].Add(eo);
            
            // The counts per size come from these bounds inside the 15-step loop: small on every
            // step, medium while i is below 10 and large while i is below 5, giving 15, 10 and 5
            // copies.
            if(i < 10 )
            {
                GameObject eo1 = Instantiate(enemyMPrefab);
                eo1.transform.SetParent(transform);
                eo1.SetActive(false);
                pooledEnemy[1].Add(eo1);
            }
            if(i < 5 )
            {
                GameObject eo0 = Instantiate(enemyLPrefab);
                eo0.transform.SetParent(transform);
                eo0.SetActive(false);
                pooledEnemy[2].Add(eo0);
            }
        }
    }

    public GameObject GetPooledObject(int enemySize)
    {
        for (int i = 0; i < pooledEnemy[enemySize].Count; i++)
        {
            // Round-robin scan from the shared currentIndex, wrapped by this list's count; the
            // index after the hit is stored for the next call.
            int index = (currentIndex + i) % pooledEnemy[enemySize].Count;
            if (!pooledEnemy[enemySize][index].activeInHierarchy)
            {
                currentIndex = (index + 1) % pooledEnemy[enemySize].Count;  
                return pooledEnemy[enemySize][index];
            }
        }
        if (!lockPoolSize)
        {
            // When no inactive copy of this size is left, a new one is made from the matching
            // prefab and added. It is returned without a SetActive call, so callers activate it
            // themselves.
            GameObject eo = Instantiate(enemyObjects[enemySize]);
            eo.transform.SetParent(transform);
            pooledEnemy[enemySize].Add(eo);
            return eo;
        }
        return null;
    }
    //clear all active pool objects
    public void clear()
    {
        for (int size = 0; size < 3; size++)
        {
            for (int i = 0; i < pooledEnemy[size].Count; i++)
            {
                if (pooledEnemy[size][i].activeInHierarchy)
                {
                    
                    // Only active enemies are passed to Remove; inactive pooled copies are left
                    // alone.
                    pooledEnemy[size][i].GetComponent<EnemyObject>().Remove();
                }
            }
        }
        // After the loop, MyGame's live-enemy and number totals are zeroed. SetEnemyKilled(true)
        // also switches to boss mode when the status is BOSSREADY.
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetEnemyKilled(true);
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetEnemyNumKilled(0, true);
    }
    //clear all active pool objects
    public void boomClear()
    {
        for (int size = 0; size < 3; size++)
        {
            for (int i = 0; i < pooledEnemy[size].Count; i++)
            {
                if (pooledEnemy[size][i].activeInHierarchy)
                {
                    // Unlike clear, boomClear does not touch MyGame's counters itself.
                    pooledEnemy[size][i].GetComponent<EnemyObject>().BoomRemove();
                }
            }
        }
    }
    public void ice()
    {
        for (int size = 0; size < 3; size++)
        {
            for (int i = 0; i < pooledEnemy[size].Count; i++)
            {
                if (pooledEnemy[size][i].activeInHierarchy)
                {
                    pooledEnemy[size][i].GetComponent<EnemyObject>().Ice();
                }
            }
        }
    }
    public void releaseIce()
    {
        for (int size = 0; size < 3; size++)
        {
            for (int i = 0; i < pooledEnemy[size].Count; i++)
            {
                if (pooledEnemy[size][i].activeInHierarchy)
                {
                    pooledEnemy[size][i].GetComponent<EnemyObject>().ReleaseIce();
                }
            }
        }
    }
}
