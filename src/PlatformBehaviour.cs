/*
 * Manages one spawned platform. It records its grid cell and owning section, may put one obstacle
 * on a slot, and places coins and manga items on free slots. It also controls whether its collider
 * acts as a trigger. Slot flags reset when the platform is enabled, and disabling it recycles
 * everything spawned under it.
 */
using System.Linq;
using UnityEngine;

public class PlatformBehaviour : MonoBehaviour
{
	public Transform ObstaclesParent;
	public Transform CoinsParent;
	public Transform MangasParent;
	public Transform PlacePositionsParent;

	Transform[] _placePositions;
	MapBehaviour _mapBehaviour;
	MapObjectBehaviour _mapObjectBehaviour;
	BoxCollider2D _boxCollider2D;
	/// <summary>
	/// Once a forced ToggleTrigger call sets this, later calls are ignored until OnDisable clears
	/// it.
	/// </summary>
	bool _forcedChange;
	int[] _platformPos;
	bool[] _usedPositions;

	private void Awake() 
	{
		_placePositions = MapsGeneratorManager.Instance.GetPositions(PlacePositionsParent);
		_boxCollider2D = GetComponentInChildren<BoxCollider2D>();

		_usedPositions = new bool[_placePositions.Length];
		ClearUsedPositions();
	}

	private void OnEnable() 
	{
		ToggleTrigger(true);
		// Clearing on enable lets a reused platform start with all slots free.
		ClearUsedPositions();
	}

	private void OnDisable() 
	{
		_forcedChange = false;

		for (int i = 0; i < ObstaclesParent.childCount; i++)
		{
			ObstaclesParent.GetChild(i).gameObject.Recycle();
		}

		for (int i = 0; i < CoinsParent.childCount; i++)
		{
			CoinsParent.GetChild(i).gameObject.Recycle();
		}

		for (int i = 0; i < MangasParent.childCount; i++)
		{
			MangasParent.GetChild(i).gameObject.Recycle();
		}
	}

	public void SetUp(MapBehaviour mapBehaviour, MapObjectBehaviour mapObjectBehaviour, int[] pos)
	{
		_mapBehaviour = mapBehaviour;
		_mapObjectBehaviour = mapObjectBehaviour;
		_platformPos = pos;
	}

	public void SpawnObstacle()
	{
		int rNumber = Random.Range(0, 101);
		// Range(0, 101) yields 0 to 100, so a percent of 30 spawns an obstacle on rolls 0 to 29,
		// which is 30 chances in 101.
		if (rNumber < MapsGeneratorManager.Instance.PercentOfObstacleOnPlatform)
		{
			HandleSpawnObstacle();
		}
	}

	void HandleSpawnObstacle()
	{
		System.Collections.Generic.List<int> randomIndexes = new System.Collections.Generic.List<int>();

		// Makes one random pick per slot and stops after the first placement. An undestroyable
		// obstacle refused by CanPlaceObstacle moves on to the next pick, so sometimes nothing is
		// placed.
		for (int i = 0; i < _placePositions.Length; i++)
		{
			int randomIndex = Random.Range(0, _placePositions.Length);
			if (randomIndexes.Contains(randomIndex))
				continue;

			MapObstacleElement obstaclPrefab = _mapBehaviour.GetRandomObstaclePrefab();
			if (obstaclPrefab.IsUndestroyable)
			{
				if (CanPlaceObstacle())
				{
					// Marks column, then row, so a top platform sets level 0 and a lower platform
					// sets level 1 in the shared grid.
					_mapObjectBehaviour.UsedUndestroyableObstaclesPositions[_platformPos[1], _platformPos[0]] = true;
					randomIndexes.Add(randomIndex);
					_usedPositions[randomIndex] = true;
					obstaclPrefab.GameObject.Spawn(ObstaclesParent, _placePositions[randomIndex].localPosition);
					break;
				}
			}
			else
			{
				randomIndexes.Add(randomIndex);
				_usedPositions[randomIndex] = true;
				obstaclPrefab.GameObject.Spawn(ObstaclesParent, _placePositions[randomIndex].localPosition);
				break;
			}
		}
	}

	bool CanPlaceObstacle()
	{
		// A top platform checks the lower-row flag of its column; a lower platform checks the
		// ground flag.
		if (_platformPos[0] == 0)
			return !_mapObjectBehaviour.UsedUndestroyableObstaclesPositions[_platformPos[1],1];
		else
			return !_mapObjectBehaviour.UsedUndestroyableObstaclesPositions[_platformPos[1],2];
	}

	public void SpawnCoin()
	{
		bool isSpawned = false;
		while(!isSpawned)
		{
			// Retries until it finds a free slot, so at least one slot must be free when this is
			// called.
			int randomIndex = Random.Range(0, _placePositions.Length);
			if (_usedPositions[randomIndex]) continue;

			HandleSpawnCoin(randomIndex);

			isSpawned = true;
		}
	}

	public void SpawnMangaItem()
	{
		bool isSpawned = false;
		while(!isSpawned)
		{
			int randomIndex = Random.Range(0, _placePositions.Length);
			if (_usedPositions[randomIndex]) continue;

			HandleSpawnMangaItem(randomIndex);

			isSpawned = true;
		}
	}

	void HandleSpawnCoin(int index)
	{
		_usedPositions[index] = true;
		Singleton<ResourceManager>.Instance.CoinPrefab.Spawn(CoinsParent, _placePositions[index].localPosition);
	}

	void HandleSpawnMangaItem(int index)
	{
		_usedPositions[index] = true;
		Singleton<ResourceManager>.Instance.MangaItemPrefab.Spawn(MangasParent, _placePositions[index].localPosition);
	}

	public void ToggleTrigger(bool value, bool forcedChange = false)
	{
		if (_forcedChange) return;
		_forcedChange = forcedChange;

		_boxCollider2D.isTrigger = value;
	}

	public bool IsTrigger()
	{
		return _boxCollider2D.isTrigger;
	}

	void ClearUsedPositions()
	{
		for (int i = 0; i < _usedPositions.Length; i++)
		{
			_usedPositions[i] = false;
		}
	}
}
