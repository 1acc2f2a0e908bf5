/*
 * Pools five kinds of hit and explosion particle objects and toggles single scene objects for the
 * boss and power-up effects. Start fills each pool, and GetPooledObject hands out an idle object
 * placed and scaled to the enemy size. The pool grows when every object is busy. clear deactivates
 * every pooled object and the effect objects, so a revive starts from a clean screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticlePool : MonoBehaviour
{
	/// <summary>
	/// When true, coin particles (type 2) are drawn at double scale.
	/// </summary>
	private bool isCoinExtra = false;

	private static ParticlePool particlePoolInstance;
	public GameObject particleBoomObj;
	public GameObject particleHitObj;
	public GameObject particleCoins;
	public GameObject particleSmoke;
	public GameObject particleFire;
	public GameObject particleShield;
	public GameObject particleBoom;
	public GameObject particleIce;
	public GameObject particleDouble;
	public GameObject particleMad;
	/// <summary>
	/// While false, GetPooledObject creates a new object instead of returning null when a pool is
	/// exhausted.
	/// </summary>
	private bool lockPoolSize = false;

	private int pooledAmount = 10;
	/// <summary>
	/// Indexed by particleType: 0 boom, 1 hit, 2 coins, 3 smoke, 4 fire. This matches the order of
	/// particleObjects, which growth relies on.
	/// </summary>
	private List<GameObject>[] pooledObjects = new List<GameObject>[5]
	{
		 new List<GameObject>(),
		 new List<GameObject>(),
		 new List<GameObject>(),
		 new List<GameObject>(),
		 new List<GameObject>()
	};
	/// <summary>
	/// One cursor is shared by all five pools. Each use takes it modulo the current list's length,
	/// which keeps it in range for pools of different sizes.
	/// </summary>
	private int currentIndex = 0;
	private List<GameObject> particleObjects;

	public static ParticlePool Instance
	{
		get
		{
			return particlePoolInstance;
		}
	}

	/// <summary>
	/// The singleton is set in Awake so that other scripts' Start methods can use Instance.
	/// </summary>
	void Awake()
	{
		particlePoolInstance = this;
	}

	void Start()
	{
		particleObjects = new List<GameObject>();
		particleObjects.Add(particleBoomObj);
		particleObjects.Add(particleHitObj);
		particleObjects.Add(particleCoins);
		particleObjects.Add(particleSmoke);
		particleObjects.Add(particleFire);

		// Builds 10 inactive instances of each type, parented under this object.
		for (int i = 0; i < pooledAmount; i++)
		{
			GameObject obj = Object.Instantiate(particleBoomObj);
			obj.transform.SetParent(transform);
			obj.SetActive(false);
			pooledObjects[0].Add(obj);

			obj = Object.Instantiate(particleHitObj);
			obj.transform.SetParent(transform);
			obj.SetActive(false);
			pooledObjects[1].Add(obj);

			obj = Object.Instantiate(particleCoins);
			obj.transform.SetParent(transform);
			obj.SetActive(false);
			pooledObjects[2].Add(obj);

			obj = Object.Instantiate(particleSmoke);
			obj.transform.SetParent(transform);
			obj.SetActive(false);
			pooledObjects[3].Add(obj);

			obj = Object.Instantiate(particleFire);
			obj.transform.SetParent(transform);
			obj.SetActive(false);
			pooledObjects[4].Add(obj);
		}
	}

	/// <summary>
	/// Scans round-robin from the cursor for an inactive object and moves the cursor past it. For
	/// example, with 10 objects and the cursor at 8 it checks 8, 9, 0 and so on; a hit at 9 sets
	/// the cursor to 0. The object is returned still inactive, so the caller must activate it.
	/// particleType must be 0–4, and the prefab needs a child named "Particle System".
	/// </summary>
	public GameObject GetPooledObject(Vector3 pos, int particleType, int enemySize)
	{
		for (int i = 0; i < pooledObjects[particleType].Count; i++)
		{
			int index = (currentIndex + i) % pooledObjects[particleType].Count;

			if (!pooledObjects[particleType][index].activeInHierarchy)
			{
				currentIndex = (index + 1) % pooledObjects[particleType].Count;
				pooledObjects[particleType][index].transform.position = pos;
				pooledObjects[particleType][index].transform.Find("Particle System").transform.localScale = GetScale(particleType, enemySize);
				return pooledObjects[particleType][index];
			}
		}

		if (!lockPoolSize)
		{
			GameObject obj = Object.Instantiate(particleObjects[particleType]);
			obj.transform.SetParent(transform);
			obj.transform.position = pos;
			obj.transform.Find("Particle System").transform.localScale = GetScale(particleType, enemySize);
			pooledObjects[particleType].Add(obj);

			return obj;
		}

		return null;
	}

	public void clear()
	{
		for (int j = 0; j < 5; j++)
		{
			for (int i = 0; i < pooledObjects[j].Count; i++)
			{
				if (pooledObjects[j][i].activeInHierarchy)
				{
					pooledObjects[j][i].SetActive(false);
				}
			}
		}

		ReleaseIce();
		ReleaseMad();
		ReleaseDouble();
		ReleaseShield();
	}

	/// <summary>
	/// Scale grows linearly with enemy size. For example, boom at size 3 gives 0.1+0.3=0.4, hit at
	/// size 2 gives 0.1+0.1=0.2, and smoke at size 1 gives 0.8. Coins ignore size, and fire uses
	/// one.
	/// </summary>
	private Vector3 GetScale(int particleType, int enemySize)
	{
		if (particleType == 0)
		{
			return new Vector3(0.1f, 0.1f, 0.1f) + new Vector3(0.1f, 0.1f, 0.1f) * enemySize;
		}
		else if (particleType == 1)
		{
			return new Vector3(0.1f, 0.1f, 0.1f) + new Vector3(0.05f, 0.05f, 0.05f) * enemySize;
		}
		else if (particleType == 2)
		{
			if (isCoinExtra)
			{
				return new Vector3(0.2f, 0.2f, 0.2f);
			}
			else
			{
				return new Vector3(0.1f, 0.1f, 0.1f);
			}
		}
		else if (particleType == 3)
		{
			return new Vector3(0.6f, 0.6f, 0.6f) + new Vector3(0.2f, 0.2f, 0.2f) * enemySize;
		}
		else
		{
			return Vector3.one;
		}
	}

	public void Boom()
	{
		// The effect starts only if it is not already playing, so repeated calls do not restart it
		// or replay the sound.
		if (!particleBoom.activeInHierarchy)
		{
			AudioCtrl.Instance.PlaySfx(AudioType.BOOMXL);
			particleBoom.SetActive(true);
		}
	}

	public void Ice()
	{
		if (!particleIce.activeInHierarchy)
		{
			particleIce.SetActive(true);
		}
	}

	public void ReleaseIce()
	{
		particleIce.SetActive(false);
	}

	public void Double()
	{
		if (!particleDouble.activeInHierarchy)
		{
			particleDouble.SetActive(true);
		}
	}

	public void ReleaseDouble()
	{
		particleDouble.SetActive(false);
	}


	public void Mad()
	{
		if (!particleMad.activeInHierarchy)
		{
			particleMad.SetActive(true);
		}
	}

	public void ReleaseMad()
	{
		particleMad.SetActive(false);
	}

	public void Shield(Vector3 pos)
	{
		// The shield is positioned only when it starts, and later calls while it is active leave
		// it where it is.
		if (!particleShield.activeInHierarchy)
		{
			particleShield.transform.position = pos;
			particleShield.SetActive(true);
		}
	}

	public void ReleaseShield()
	{
		particleShield.SetActive(false);
	}

	public void SetCoinsExtra(bool extra)
	{
		isCoinExtra = extra;
	}
}
