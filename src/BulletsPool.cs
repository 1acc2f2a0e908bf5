/*
 * Keeps a reusable set of bullet objects instead of creating one per shot. Awake publishes the
 * instance and Start fills the list with 100 inactive copies parented under this object.
 * GetPooledObject hands out an inactive copy, and clear deactivates every live one. Both read the
 * list that Start builds, so they need Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletsPool : MonoBehaviour
{
    private static BulletsPool bulletsPoolInstance;
    public GameObject bulletObj;
    private bool lockPoolSize = false;
    private List<GameObject> pooledObjects;
    private int currentIndex = 0;
    private int pooledAmount = 100;

    public static BulletsPool Instance
    {
        get
        {
            return bulletsPoolInstance;
        }
    }

    void Awake()
    {
        bulletsPoolInstance = this;
    }

    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject eo = Instantiate(bulletObj);
            eo.transform.SetParent(transform);
            eo.SetActive(false);
            pooledObjects.Add(eo);
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // Scans round-robin from currentIndex. With 100 items and currentIndex 98, it checks
            // 98, 99, 0, 1 in turn, and the next call starts just after the copy returned.
            int index = (currentIndex + i) % pooledObjects.Count;
            if (!pooledObjects[index].activeInHierarchy)
            {
                currentIndex = (index + 1) % pooledObjects.Count;
                return pooledObjects[index];
            }
        }
        // When every copy is active, a new one is created and kept, so the list grows while
        // lockPoolSize stays false.
        if (!lockPoolSize)
        {
            GameObject eo = Instantiate(bulletObj);
            eo.transform.SetParent(transform);
            pooledObjects.Add(eo);
            return eo;
        }
        return null;
    }
    public void clear()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (pooledObjects[i].activeInHierarchy)
            {

                pooledObjects[i].SetActive(false);
            }
        }
    }
}
