/*
 * Keeps pre-built pools of game objects so that enemies, projectiles, effects, spawn indicators,
 * traps and power-ups are reused instead of created during play. Awake publishes the instance in
 * the static pool field and fills each list once, cloning prefabs under their parent objects,
 * while power-ups come from children already placed under powerUpParent. Whether an entry is free
 * is read from its activeSelf flag. ReturnEnemy and ReturnObject hand back an inactive entry and
 * leave activating it to the caller, and ResetPools frees every entry by deactivating it. Lists
 * are filled only in Awake, so each pool's size is fixed after that.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	/// <summary>
	/// Static handle other scripts use to reach the pools; it is set in Awake, so it stays null
	/// until this component has awoken, and a second ObjectPool would overwrite it.
	/// </summary>
	public static ObjectPool pool;

	public GameObject floaterEnemyPrefab;
	public GameObject chaserEnemyPrefab;
	public GameObject armedFloaterEnemyPrefab;
	public GameObject armedChaserEnemyPrefab;
	public GameObject spawnPointPrefab;
	public GameObject projectilePlayerPrefab;
	public GameObject particleEffect_HitPrefab;
	public GameObject projectileEnemyPrefab;
	public GameObject particleEffect_OuterProtExplosionPrefab;
	public GameObject particleEffect_InnerProtExplosionPrefab;
	public GameObject particleEffect_CircleProtExplosionPrefab;
	public GameObject playerEngineEffectPrefab;
	public GameObject fourWayProjectilePrefab;
	public GameObject trapPrefab;





	/// <summary>
	/// Clone counts per pool, read only in Awake, so editing them later has no effect; each enemy
	/// count applies to all four enemy kinds of that size, e.g. 4 gives four each of large floater,
	/// chaser, armedFloater and armedChaser.
	/// </summary>
	public int numberOfLargeEnemy = 4;
	public int numberOfMediumEnemy = 8;
	public int numberOfSmallEnemy = 16;
	/// <summary>
	/// ReturnActiveObject treats the first four indicator clones as the large-enemy range and the
	/// rest as the other range, so with 28 that is indices 0-3 and 4-27; fewer than four makes its
	/// large-enemy scan index past the end of the list.
	/// </summary>
	public int numberOfSpawnPoints = 28;
	public int numberOfProjectilesPlayer = 16;
	public int numberOfparticleEffect_Hit = 4;
	public int numberOfProjectileEnemy = 6;
	public int numberOfParticleEffect_OuterProtExplosion = 8;
	public int numberOfParticleEffect_InnerProtExplosion = 8;
	public int numberOfParticleEffect_CircleProtExplosion = 8;
	public int numberOfPlayerEngineEffect = 10;
	public int numberOffourWayProjectile = 8;
	public int numberOfTraps = 4;



	/// <summary>
	/// Scene objects that become the transform parent of each clone; each one used in Awake must be
	/// assigned, since BuildPool and BuildEnemyPool read parent_.transform.
	/// </summary>
	public GameObject floater_LargePoolParent;
	public GameObject chaser_LargePoolParent;
	public GameObject armedFloater_LargePoolParent;
	public GameObject armedChaser_LargePoolParent;

	public GameObject floater_MediumPoolParent;
	public GameObject chaser_MediumPoolParent;
	public GameObject armedFloater_MediumPoolParent;
	public GameObject armedChaser_MediumPoolParent;

	public GameObject floater_SmallPoolParent;
	public GameObject chaser_SmallPoolParent;
	public GameObject armedFloater_SmallPoolParent;
	public GameObject armedChaser_SmallPoolParent;

	public GameObject projectile01Parent;
	public GameObject projectile02Parent;
	public GameObject enemyPositionIndicatorParent;
	/// <summary>
	/// Its children at Awake time are the whole power-up pool; nothing is cloned for power-ups, and
	/// children added later are never picked up.
	/// </summary>
	public GameObject powerUpParent;
	public GameObject particleEffect_HitParent;
	public GameObject particleEffect_OuterProtExplosionParent;
	public GameObject particleEffect_InnerProtExplosionParent;
	public GameObject particleEffect_CircleProtExplosionParent;
	public GameObject playerEngineEffectParent;
	public GameObject fourWayProjectileParent;
	public GameObject trapParent;






	/// <summary>
	/// Uniform localScale values given to enemy clones by size, e.g. 0.5 sets a medium clone's
	/// localScale to (0.5, 0.5, 0.5), replacing the prefab's own scale.
	/// </summary>
	public float largeScale = 1f;
	public float mediumScale = 0.5f;
	public float smallScale = 0.3f;



	/// <summary>
	/// One list per enemy kind and size, filled in Awake and searched by ReturnEnemy; entries stay
	/// in creation order, so searches favour lower indices.
	/// </summary>
	private List<GameObject> floater_Large_EnemyList = new List<GameObject>();
	private List<GameObject> floater_Medium_EnemyList = new List<GameObject>();
	private List<GameObject> floater_Small_EnemyList = new List<GameObject>();

	private List<GameObject> chaser_Large_EnemyList = new List<GameObject>();
	private List<GameObject> chaser_Medium_EnemyList = new List<GameObject>();
	private List<GameObject> chaser_Small_EnemyList = new List<GameObject>();

	private List<GameObject> armedFloater_Large_EnemyList = new List<GameObject>();
	private List<GameObject> armedFloater_Medium_EnemyList = new List<GameObject>();
	private List<GameObject> armedFloater_Small_EnemyList = new List<GameObject>();

	private List<GameObject> armedChaser_Large_EnemyList = new List<GameObject>();
	private List<GameObject> armedChaser_Medium_EnemyList = new List<GameObject>();
	private List<GameObject> armedChaser_Small_EnemyList = new List<GameObject>();

	private List<GameObject> powerUpList = new List<GameObject>();
	private List<GameObject> enemyPositionIndicatorList = new List<GameObject>();
	private List<GameObject> projectileList01 = new List<GameObject>();
	private List<GameObject> projectileList02 = new List<GameObject>();
	private List<GameObject> particleEffect_Hit_List = new List<GameObject>();
	private List<GameObject> particleEffect_OuterProtExplosion_List = new List<GameObject>();
	private List<GameObject> particleEffect_InnerProtExplosion_List = new List<GameObject>();
	private List<GameObject> particleEffect_CircleProtExplosion_List = new List<GameObject>();
	private List<GameObject> playerEngineEffect_List = new List<GameObject>();
	private List<GameObject> fourWayProjectile_List = new List<GameObject>();
	private List<GameObject> trap_List = new List<GameObject>();



	/// <summary>
	/// Holds whichever enemy list ReturnEnemy chose last; it starts empty, and ReturnEnemy searches
	/// it even when the size and type match no case, so such a call reuses the previous selection
	/// or, before any match, returns null.
	/// </summary>
	private List<GameObject> currentList = new List<GameObject>();


	/// <summary>
	/// Scan bounds kept in fields but written and read only inside ReturnActiveObject.
	/// </summary>
	int iter;
	int max;
	/// <summary>
	/// Index of the power-up last handed out; -1 matches no index, so the first pick is never
	/// shifted.
	/// </summary>
	private int lastPowerup = -1;





	/// <summary>
	/// Registers the instance before building, so the static handle is already set while the pools
	/// fill.
	/// </summary>
	void Awake()
	{
		pool = this;
		InitiateObjectPool();
	}

	/// <summary>
	/// Builds every pool once in a fixed order: twelve enemy pools (four kinds times three sizes),
	/// ten cloned pools, then the power-up list from existing children.
	/// </summary>
	void InitiateObjectPool()
	{
		BuildEnemyPool(floaterEnemyPrefab, ENEMY_SIZE.largeEnemy, numberOfLargeEnemy, floater_LargePoolParent, floater_Large_EnemyList);
		BuildEnemyPool(chaserEnemyPrefab, ENEMY_SIZE.largeEnemy, numberOfLargeEnemy, chaser_LargePoolParent, chaser_Large_EnemyList);
		BuildEnemyPool(armedFloaterEnemyPrefab, ENEMY_SIZE.largeEnemy, numberOfLargeEnemy, armedFloater_LargePoolParent, armedFloater_Large_EnemyList);
		BuildEnemyPool(armedChaserEnemyPrefab, ENEMY_SIZE.largeEnemy, numberOfLargeEnemy, armedChaser_LargePoolParent, armedChaser_Large_EnemyList);

		BuildEnemyPool(floaterEnemyPrefab, ENEMY_SIZE.mediumEnemy, numberOfMediumEnemy, floater_MediumPoolParent, floater_Medium_EnemyList);
		BuildEnemyPool(chaserEnemyPrefab, ENEMY_SIZE.mediumEnemy, numberOfMediumEnemy, chaser_MediumPoolParent, chaser_Medium_EnemyList);
		BuildEnemyPool(armedFloaterEnemyPrefab, ENEMY_SIZE.mediumEnemy, numberOfMediumEnemy, armedFloater_MediumPoolParent, armedFloater_Medium_EnemyList);
		BuildEnemyPool(armedChaserEnemyPrefab, ENEMY_SIZE.mediumEnemy, numberOfMediumEnemy, armedChaser_MediumPoolParent, armedChaser_Medium_EnemyList);

		BuildEnemyPool(floaterEnemyPrefab, ENEMY_SIZE.smallEnemy, numberOfSmallEnemy, floater_SmallPoolParent, floater_Small_EnemyList);
		BuildEnemyPool(chaserEnemyPrefab, ENEMY_SIZE.smallEnemy, numberOfSmallEnemy, chaser_SmallPoolParent, chaser_Small_EnemyList);
		BuildEnemyPool(armedFloaterEnemyPrefab, ENEMY_SIZE.smallEnemy, numberOfSmallEnemy, armedFloater_SmallPoolParent, armedFloater_Small_EnemyList);
		BuildEnemyPool(armedChaserEnemyPrefab, ENEMY_SIZE.smallEnemy, numberOfSmallEnemy, armedChaser_SmallPoolParent, armedChaser_Small_EnemyList);

		BuildPool(spawnPointPrefab, numberOfSpawnPoints, enemyPositionIndicatorParent, enemyPositionIndicatorList);
		BuildPool(projectilePlayerPrefab, numberOfProjectilesPlayer, projectile01Parent, projectileList01);
		BuildPool(particleEffect_HitPrefab, numberOfparticleEffect_Hit, particleEffect_HitParent, particleEffect_Hit_List);
		BuildPool(projectileEnemyPrefab, numberOfProjectileEnemy, projectile02Parent, projectileList02);
		BuildPool(particleEffect_OuterProtExplosionPrefab, numberOfParticleEffect_OuterProtExplosion, particleEffect_OuterProtExplosionParent, particleEffect_OuterProtExplosion_List);
		BuildPool(particleEffect_InnerProtExplosionPrefab, numberOfParticleEffect_InnerProtExplosion, particleEffect_InnerProtExplosionParent, particleEffect_InnerProtExplosion_List);
		BuildPool(particleEffect_CircleProtExplosionPrefab, numberOfParticleEffect_CircleProtExplosion, particleEffect_CircleProtExplosionParent, particleEffect_CircleProtExplosion_List);
		BuildPool(playerEngineEffectPrefab, numberOfPlayerEngineEffect, playerEngineEffectParent, playerEngineEffect_List);
		BuildPool(fourWayProjectilePrefab, numberOffourWayProjectile, fourWayProjectileParent, fourWayProjectile_List);
		BuildPool(trapPrefab, numberOfTraps, trapParent, trap_List);

		// GetChild follows sibling order, so the power-up indices used by ReturnObject match the
		// hierarchy order at Awake.
		for(int i = 0; i < powerUpParent.transform.childCount; i++)
		{
			powerUpList.Add(powerUpParent.transform.GetChild(i).gameObject);
		}

		
	}//build pools

	/// <summary>
	/// Frees every pooled object, power-ups included, by deactivating it; the lists keep their
	/// members, so nothing is destroyed or rebuilt.
	/// </summary>
	public void ResetPools()
	{
		DeactivateAllObjectsInList(enemyPositionIndicatorList);

		DeactivateAllObjectsInList(floater_Large_EnemyList);
		DeactivateAllObjectsInList(floater_Medium_EnemyList);
		DeactivateAllObjectsInList(floater_Small_EnemyList);

		DeactivateAllObjectsInList(chaser_Large_EnemyList);
		DeactivateAllObjectsInList(chaser_Medium_EnemyList);
		DeactivateAllObjectsInList(chaser_Small_EnemyList);

		DeactivateAllObjectsInList(armedFloater_Large_EnemyList);
		DeactivateAllObjectsInList(armedFloater_Medium_EnemyList);
		DeactivateAllObjectsInList(armedFloater_Small_EnemyList);

		DeactivateAllObjectsInList(armedChaser_Large_EnemyList);
		DeactivateAllObjectsInList(armedChaser_Medium_EnemyList);
		DeactivateAllObjectsInList(armedChaser_Small_EnemyList);

		DeactivateAllObjectsInList(powerUpList);

		DeactivateAllObjectsInList(projectileList01);
		DeactivateAllObjectsInList(projectileList02);

		DeactivateAllObjectsInList(particleEffect_Hit_List);
		DeactivateAllObjectsInList(particleEffect_OuterProtExplosion_List);
		DeactivateAllObjectsInList(particleEffect_InnerProtExplosion_List);
		DeactivateAllObjectsInList(particleEffect_CircleProtExplosion_List);

		DeactivateAllObjectsInList(playerEngineEffect_List);
		DeactivateAllObjectsInList(fourWayProjectile_List);
		DeactivateAllObjectsInList(trap_List);
     }

	/// <summary>
	/// Calls SetActive(false) on each entry, including ones already inactive.
	/// </summary>
	void DeactivateAllObjectsInList(List<GameObject> list_)
	{
		for (int i = 0; i < list_.Count; i++)
		{
			list_[i].SetActive(false);
		}
	}

	/// <summary>
	/// Clones qty_ copies of prefab_ under parent_ and appends them; a qty_ of zero or less leaves
	/// the list unchanged, and the clones keep the prefab's own active state since nothing here
	/// sets it.
	/// </summary>
	void BuildPool(GameObject prefab_, int qty_, GameObject parent_,  List<GameObject> list_)
	{
		for (int i = 0; i < qty_; i++)
		{
			GameObject clone;

			clone = Instantiate(prefab_);

			// Assigning transform.parent keeps the clone's world position, rotation and scale
			// rather than its local values.
			clone.transform.parent = parent_.transform;

			list_.Add(clone);
		}
	}//build pool

	/// <summary>
	/// Works like BuildPool but also records the size on each clone's BubbleObjectController and
	/// scales it, so one prefab yields large, medium and small variants.
	/// </summary>
	void BuildEnemyPool(GameObject prefab_, ENEMY_SIZE size_, int numberOfEnemy_, GameObject parent_, List<GameObject> list_) 
	{
		for (int i = 0; i < numberOfEnemy_; i++) 
		{
			GameObject clone;
			clone = Instantiate(prefab_);
			// The prefab must carry a BubbleObjectController; otherwise GetComponent returns null,
			// this assignment throws, and the pools after this one in InitiateObjectPool are not
			// built.
			clone.GetComponent<BubbleObjectController> ().size = size_;

			// A size matching none of these cases keeps the prefab's scale.
			switch (size_) 
			{
				
				case ENEMY_SIZE.largeEnemy:
				clone.transform.localScale = Vector3.one * largeScale;
					break;
				case ENEMY_SIZE.mediumEnemy:
				clone.transform.localScale = Vector3.one * mediumScale;
					break;
				case ENEMY_SIZE.smallEnemy:
				clone.transform.localScale = Vector3.one * smallScale;
					break;
		
			}

			clone.transform.parent = parent_.transform;
			list_.Add(clone);
		}
	}//build enemy pool

	/// <summary>
	/// Unlike the other lookups this returns an entry that is already active, not a free one. Only
	/// enemyPositionIndicator is handled; any other type returns null. Large enemies scan indices
	/// 0-3 and every other size scans from 4 to the end, e.g. with 28 indicators a medium request
	/// checks 4-27 and returns the first active one, or null if none is.
	/// </summary>
	public GameObject ReturnActiveObject(POOL_TYPE type_, ENEMY_SIZE size_)
	{
		switch(type_)
		{

			case POOL_TYPE.enemyPositionIndicator:
			if (size_ == ENEMY_SIZE.largeEnemy) 
			{
				iter = 0;
				max = 4;
			} else
			{
				iter = 4;
				max = enemyPositionIndicatorList.Count;
			}

			for (int i = iter; i < max; i++) 
			{
				if (enemyPositionIndicatorList[i].activeSelf)
				{
					return enemyPositionIndicatorList[i];
				}
			}
			break;
		}



		return null;
	}

	/// <summary>
	/// Returns the entry at index_ without looking at its active state, for indicators and player
	/// projectiles only; an index outside the list throws ArgumentOutOfRangeException, and other
	/// types log a message and return null.
	/// </summary>
	public GameObject ReturnObjectByIndex(POOL_TYPE type_, int index_)
	{
		switch(type_)
		{

		case POOL_TYPE.enemyPositionIndicator:
			
			return enemyPositionIndicatorList[index_];
		
			case POOL_TYPE.projectilePlayer:
			return projectileList01[index_];
			


		}

		Debug.Log ("Problem returning from index.");

		return null;
	}

	/// <summary>
	/// Picks the list for the size and kind, then returns its first inactive enemy, or null when
	/// all are active, e.g. with all four large chasers in play. The argument order is size first,
	/// the reverse of ReturnActiveObject.
	/// </summary>
	public GameObject ReturnEnemy(ENEMY_SIZE size_, POOL_TYPE type_)
	{
		switch (size_) 
		{
		case ENEMY_SIZE.largeEnemy:
			switch (type_) 
			{
			case POOL_TYPE.floater:
				currentList = floater_Large_EnemyList;
				break;
			case POOL_TYPE.chaser:
				currentList = chaser_Large_EnemyList;
				break;
			case POOL_TYPE.armedFloater:
				currentList = armedFloater_Large_EnemyList;
				break;
			case POOL_TYPE.armedChaser:
				currentList = armedChaser_Large_EnemyList;
				break;

			}
			break;
		case ENEMY_SIZE.mediumEnemy:
			switch (type_) 
			{
			case POOL_TYPE.floater:
				currentList = floater_Medium_EnemyList;
				break;
			case POOL_TYPE.chaser:
				currentList = chaser_Medium_EnemyList;
				break;
			case POOL_TYPE.armedFloater:
				currentList = armedFloater_Medium_EnemyList;
				break;
			case POOL_TYPE.armedChaser:
				currentList = armedChaser_Medium_EnemyList;
				break;
			}
			break;
		case ENEMY_SIZE.smallEnemy:
			switch (type_) 
			{
			case POOL_TYPE.floater:
				currentList = floater_Small_EnemyList;
				break;
			case POOL_TYPE.chaser:
				currentList = chaser_Small_EnemyList;
				break;
			case POOL_TYPE.armedFloater:
				currentList = armedFloater_Small_EnemyList;
				break;
			case POOL_TYPE.armedChaser:
				currentList = armedChaser_Small_EnemyList;
				break;
			}
			break;

		}

		// Scans from index 0, so a freed low-index enemy is reused before higher ones; the caller
		// must activate the result, or the next call returns the same object.
		for (int i = 0; i < currentList.Count; i++) 
		{
			if (!currentList [i].activeSelf) 
			{
				return currentList [i];
			}
		}

		return null;

	}

	/// <summary>
	/// Returns the first inactive entry of the requested pool, or null when every entry is active
	/// or the type has no case here; the result stays inactive until the caller activates it.
	/// </summary>
	public GameObject ReturnObject(POOL_TYPE type_)
	{
		switch(type_)
		{

		case POOL_TYPE.enemyPositionIndicator:
			for (int i = 0; i < enemyPositionIndicatorList.Count; i++) 
			{
				if (!enemyPositionIndicatorList[i].activeSelf)
				{
					return enemyPositionIndicatorList[i];
				}
			}
			break;
			case POOL_TYPE.projectilePlayer:
			for (int i = 0; i < projectileList01.Count; i++) 
			{
				if (!projectileList01[i].activeSelf)
				{
					return projectileList01[i];
				}
			}
			break;
			case POOL_TYPE.projectileEnemy:
			for (int i = 0; i < projectileList02.Count; i++) 
			{
				if (!projectileList02[i].activeSelf)
				{
					return projectileList02[i];
				}
			}
			break;
			// Power-ups are picked at random instead of by first free index, with one try per
			// power-up; since tries can repeat indices, a call can return null even while a free
			// power-up exists.
			case POOL_TYPE.powerUp:
			for (int i = 0; i < powerUpList.Count; i++) 
			{
				// Random.Range with int arguments excludes the upper bound, so ran falls in 0 to
				// Count-1.
				int ran = Random.Range(0, powerUpList.Count); 

				// Shifting a repeat to the next index avoids handing out the same power-up twice
				// in a row, e.g. with 3 power-ups and lastPowerup 2, a roll of 2 becomes 3 and
				// then wraps to 0. With a single power-up the shift wraps back to 0, so it repeats
				// anyway.
				if(ran == lastPowerup)
				{
					ran++;
				}

				if(ran >= powerUpList.Count)
				{
					ran = 0;
				}

				// Only a free pick is stored in lastPowerup, so a roll that hits an active
				// power-up leaves the previous choice in place.
				if (!powerUpList[ran].activeSelf)
				{
					lastPowerup = ran;
					return powerUpList[ran];					
				}
			}
			break;
			
			case POOL_TYPE.particleEffect_Hit:
			for (int i = 0; i < particleEffect_Hit_List.Count; i++) 
			{
				if (!particleEffect_Hit_List[i].activeSelf)
				{
					return particleEffect_Hit_List[i];
				}
			}
			break;
			case POOL_TYPE.particleEffect_OuterExplosion:
			for (int i = 0; i < particleEffect_OuterProtExplosion_List.Count; i++) 
			{
				if (!particleEffect_OuterProtExplosion_List[i].activeSelf)
				{
					return particleEffect_OuterProtExplosion_List[i];
				}
			}
			break;
			case POOL_TYPE.particleEffect_InnerExplosion:
			for (int i = 0; i < particleEffect_InnerProtExplosion_List.Count; i++) 
			{
				if (!particleEffect_InnerProtExplosion_List[i].activeSelf)
				{
					return particleEffect_InnerProtExplosion_List[i];
				}
			}
			break;
			case POOL_TYPE.particleEffect_CircleExplosion:
			for (int i = 0; i < particleEffect_CircleProtExplosion_List.Count; i++) 
			{
				if (!particleEffect_CircleProtExplosion_List[i].activeSelf)
				{
					return particleEffect_CircleProtExplosion_List[i];
				}
			}
			break;
			case POOL_TYPE.playerEngineEffect:
			for (int i = 0; i < playerEngineEffect_List.Count; i++) 
			{
				if (!playerEngineEffect_List[i].activeSelf)
				{
					return playerEngineEffect_List[i];
				}
			}
			break;
			case POOL_TYPE.fourWayProjectile:
			for (int i = 0; i < fourWayProjectile_List.Count; i++) 
			{
				if (!fourWayProjectile_List[i].activeSelf)
				{
					return fourWayProjectile_List[i];
				}
			}
			break;
		case POOL_TYPE.trap:
			for (int i = 0; i < trap_List.Count; i++) 
			{
				if (!trap_List[i].activeSelf)
				{
					return trap_List[i];
				}
			}
			break;


		
		}

		// Reached when the type has no case or its pool has no inactive entry.
		return null;
	}
}//class
