/*
 * Pools coin objects in three size lists, indexed 0 small, 1 medium and 2 large to match the
 * prefab order Start puts in coinObjects. Start makes 20 small, 20 medium and 10 large inactive
 * copies. GetPooledObject(size) reuses an inactive copy of that size or creates another, and clear
 * deactivates all live coins. MyGame.createCoins passes these indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinsPool : MonoBehaviour
{
    private static CoinsPool coinsPoolInstance;
    public GameObject coinLPrefab;
    public GameObject coinMPrefab;
    public GameObject coinSPrefab;
    private bool lockPoolSize = false;
    private int currentIndex = 0;
    private List<GameObject> coinObjects;
    /// <summary>
    /// There is one list per size, and the array index is the size argument of GetPooledObject.
    /// </summary>
    private List<GameObject>[] pooledcoin = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    private int pooledAmount = 20;

    public static CoinsPool Instance
    {
        get
        {
            return coinsPoolInstance;
        }
    }

    void Awake()
    {
        coinsPoolInstance = this;
    }

    void Start()
    {
        coinObjects = new List<GameObject>();
        coinObjects.Add(coinSPrefab);
        coinObjects.Add(coinMPrefab);
        coinObjects.Add(coinLPrefab);
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject eo = Instantiate(coinSPrefab);
            eo.transform.SetParent(transform);
            eo.SetActive(false);
            pooledcoin[0].Add(eo);

            GameObject eo1 = Instantiate(coinMPrefab);
            eo1.transform.SetParent(transform);
            eo1.SetActive(false);
            pooledcoin[1].Add(eo1);

            // Large coins stop at 10 copies, while the loop runs 20 times.
            if (i < 10)
            {
                GameObject eo0 = Instantiate(coinLPrefab);
                eo0.transform.SetParent(transform);
                eo0.SetActive(false);
                pooledcoin[2].Add(eo0);
            }
        }
    }

    public GameObject GetPooledObject(int coinSize)
    {
        for (int i = 0; i < pooledcoin[coinSize].Count; i++)
        {
            // The scan start currentIndex is one field for all sizes, taken modulo the chosen
            // list's count, so a start left by a longer list still lands inside a shorter one.
            int index = (currentIndex + i) % pooledcoin[coinSize].Count;
            if (!pooledcoin[coinSize][index].activeInHierarchy)
            {
                currentIndex = (index + 1) % pooledcoin[coinSize].Count;
                return pooledcoin[coinSize][index];
            }
        }
        if (!lockPoolSize)
        {
            // coinObjects maps the size index back to its prefab, so growth creates the right kind
            // of coin.
            GameObject eo = Instantiate(coinObjects[coinSize]);
            eo.transform.SetParent(transform);
            pooledcoin[coinSize].Add(eo);
            return eo;
        }
        return null;
    }
    public void clear()
    {
        for (int size = 0; size < 3; size++)
        {
            for (int i = 0; i < pooledcoin[size].Count; i++)
            {
                if (pooledcoin[size][i].activeInHierarchy)
                {

                    pooledcoin[size][i].SetActive(false);
                }
            }
        }
    }
}
