/*
 * Refills one map section with random content whenever its map is entered. SpawnObjects removes
 * the old content and resets the occupancy flags. It then places ground obstacles, then platforms
 * on a two-row grid, then coins and manga items split between free ground slots and the new
 * platforms. The occupancy arrays keep items out of the same slot. The undestroyable grid is
 * shared with each PlatformBehaviour, so an undestroyable obstacle can be refused when the
 * neighbouring level already has one.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapObjectBehaviour : MonoBehaviour
{
	public Transform[] TopPlatforms;
	public Transform[] DownPlatforms;
	public Transform PlatformsParent;
	public Transform GroundObstaclesParent;
	public Transform GroundCoinsParent;
	public Transform GroundMangasParent;
	public Transform PlatformPositionsParent;
	public Transform GroundPositionsParent;

	[HideInInspector]
	public bool[,] UsedUndestroyableObstaclesPositions = new bool[4,3];

	Transform[,] _platformPositions;
	Transform[] _groundPositions;
	MapBehaviour _mapBehaviour;
	List<PlatformBehaviour> _generatedPlatforms = new List<PlatformBehaviour>();
	bool[,] _usedPlatformPositions;
	bool[] _usedGroundPositions;

	private void Awake() 
	{
		_groundPositions = MapsGeneratorManager.Instance.GetPositions(GroundPositionsParent);
		
		// Row 0 holds top platforms and row 1 lower ones. Only the first TopPlatforms.Length
		// columns are filled, so both arrays need the same length.
		_platformPositions = new Transform[2, DownPlatforms.Length];
		for (int i = 0; i < TopPlatforms.Length; i++)
		{
			_platformPositions[0, i] = TopPlatforms[i];
			_platformPositions[1, i] = DownPlatforms[i];
		}
		_usedPlatformPositions = new bool[_platformPositions.GetLength(0), _platformPositions.GetLength(1)];
		_usedGroundPositions = new bool[_groundPositions.Length];
	}

	public void Update()
	{
		
	}

	public void SpawnObjects(MapBehaviour mapBehaviour)
	{
		_mapBehaviour = mapBehaviour;

		// Flags and old children are cleared first so a re-entered map starts empty. Platforms
		// spawn before coins and mangas because those pick from the generated platform list.
		ClearUsedPositions();
		ClearUsedGroundPositions();

		ClearPlatforms();	
		ClearGroundObstacles();
		ClearGroundCoins();
		ClearGroundMangas();

		ClearUsedUndestroyableObstaclesPositions();

		SpawnOnGoundObstacles();
		SpawnPlatforms();
		SpawnCoins();
		SpawnMangas();
	}

	public void SetTriggerToPlatforms()
	{
		for (int i = 0; i < _generatedPlatforms.Count; i++)
		{
			_generatedPlatforms[i].ToggleTrigger(true);
		}
	}

	void ClearPlatforms()
	{
		_generatedPlatforms.Clear();
		for (int i = 0; i < PlatformsParent.transform.childCount; i++)
		{
			PlatformsParent.GetChild(i).gameObject.Recycle();
		}
	}

	void ClearGroundObstacles()
	{
		for (int i = 0; i < GroundObstaclesParent.transform.childCount; i++)
		{
			GroundObstaclesParent.GetChild(i).gameObject.Recycle();
		}
	}

	void ClearGroundCoins()
	{
		for (int i = 0; i < GroundCoinsParent.transform.childCount; i++)
		{
			GroundCoinsParent.GetChild(i).gameObject.Recycle();
		}
	}

	void ClearGroundMangas()
	{
		for (int i = 0; i < GroundMangasParent.transform.childCount; i++)
		{
			GroundMangasParent.GetChild(i).gameObject.Recycle();
		}
	}

	void ClearUsedUndestroyableObstaclesPositions()
	{
		for (int i = 0; i < UsedUndestroyableObstaclesPositions.GetLength(0); i++)
		{
			for (int j = 0; j < UsedUndestroyableObstaclesPositions.GetLength(1); j++)
			{
				UsedUndestroyableObstaclesPositions[i,j] = false;
			}
		}	
	}

	void SpawnPlatforms()
	{
		int maxAmount = MapsGeneratorManager.Instance.AmountOfPlatforms;
		SpawnPlatform(maxAmount);
	}

	void SpawnOnGoundObstacles()
	{
		int maxAmount = MapsGeneratorManager.Instance.AmountOfGroundObstacles;

		// Makes at most one pick per ground position. A pick that lands on a taken slot is
		// skipped, not retried, so fewer than AmountOfGroundObstacles may appear.
		for (int i = 0; i < _groundPositions.Length; i++)
		{
			int randomIndex = Random.Range(0, _groundPositions.Length);
			if (_usedGroundPositions[randomIndex]) continue;

			HandleSpawnOnGoundObstacle(randomIndex, (bool canSpawn) => 
			{
				if (canSpawn)
				{
					maxAmount--;
				}
			});

			if (maxAmount <= 0)
				break;
		}
	}

	void HandleSpawnOnGoundObstacle(int index, System.Action<bool> onCompareCanSpawn)
	{
		// The slot stays marked even when an undestroyable obstacle is refused, so no coin or
		// manga lands there.
		_usedGroundPositions[index] = true;

		MapObstacleElement obstaclPrefab = _mapBehaviour.GetRandomObstaclePrefab();
		if (obstaclPrefab.IsUndestroyable)
		{
			// A ground undestroyable obstacle is refused when the lower-row platform flag for that
			// column is set.
			if (CanPlaceOnGroundObstacle(index))
			{
				obstaclPrefab.GameObject.Spawn(GroundObstaclesParent, _groundPositions[index].localPosition);
				UsedUndestroyableObstaclesPositions[index, 2] = true;
				onCompareCanSpawn(true);
			}
			else
			{
				onCompareCanSpawn(false);
			}
		}
		else
		{
			obstaclPrefab.GameObject.Spawn(GroundObstaclesParent, _groundPositions[index].localPosition);
			onCompareCanSpawn(true);
		}
	}

	bool CanPlaceOnGroundObstacle(int index)
	{
		return !UsedUndestroyableObstaclesPositions[index,1];
	}

	void HandleSpawnCoin(int index)
	{
		Singleton<ResourceManager>.Instance.CoinPrefab.Spawn(GroundCoinsParent, _groundPositions[index].localPosition);
	}

	void HandleSpawnMangaItem(int index)
	{
		Singleton<ResourceManager>.Instance.MangaItemPrefab.Spawn(GroundMangasParent, _groundPositions[index].localPosition);
	}

	void SpawnCoins()
	{
		int coinsCount = 0;

		bool[] usedPlatformPoses = new bool[_generatedPlatforms.Count];
		while(coinsCount < MapsGeneratorManager.Instance.AmountOfCoins)
		{
			// About half the attempts go to a free ground slot and half to a platform that has no
			// coin yet. A taken pick repeats the loop without counting, so enough free slots must
			// exist for the loop to end.
			int randomNumber = Random.Range(0,2);
			if (randomNumber > 0)
			{
				int randomIndex = Random.Range(0, _groundPositions.Length);
				if (_usedGroundPositions[randomIndex]) continue;
				_usedGroundPositions[randomIndex] = true;

				HandleSpawnCoin(randomIndex);
			}
			else
			{
				int randomIndex = Random.Range(0, _generatedPlatforms.Count);
				if (usedPlatformPoses[randomIndex]) continue;
				usedPlatformPoses[randomIndex] = true;

				_generatedPlatforms[randomIndex].SpawnCoin();
			}

			coinsCount++;
		}
	}

	void SpawnMangas()
	{
		int mangasCount = 0;

		// Has its own platform flags, so one platform can hold both a coin and a manga. Ground
		// slots are shared with coins and obstacles.
		bool[] usedPlatformPoses = new bool[_generatedPlatforms.Count];
		while(mangasCount < MapsGeneratorManager.Instance.AmountOfMangas)
		{
			int randomNumber = Random.Range(0,2);

			if (randomNumber > 0)
			{
				int randomIndex = Random.Range(0, _groundPositions.Length);
				if (_usedGroundPositions[randomIndex]) continue;
				_usedGroundPositions[randomIndex] = true;

				HandleSpawnMangaItem(randomIndex);
			}
			else
			{
				int randomIndex = Random.Range(0, _generatedPlatforms.Count);
				if (usedPlatformPoses[randomIndex]) continue;
				usedPlatformPoses[randomIndex] = true;

				_generatedPlatforms[randomIndex].SpawnMangaItem();
			}

			mangasCount++;
		}
	}

	void SpawnPlatform(int maxAmount)
	{
		// Rejected picks retry without counting, so AmountOfPlatforms must not exceed the cells
		// CanPlacePlatform accepts.
		while(maxAmount > 0)
		{
			int randomRow = Random.Range(0, _platformPositions.GetLength(0));
			int randomColumn = Random.Range(0, _platformPositions.GetLength(1));

			if (!CanPlacePlatform(randomRow, randomColumn, _usedPlatformPositions))
				continue;

			_usedPlatformPositions[randomRow, randomColumn] = true;

			GameObject platform = _mapBehaviour.PlatformPrefab.Spawn(PlatformsParent, _platformPositions[randomRow, randomColumn].localPosition);
			PlatformBehaviour platformBehaviour = platform.GetComponent<PlatformBehaviour>();
			// The platform keeps its row and column to index the shared undestroyable grid.
			platformBehaviour.SetUp(_mapBehaviour, this, new int[] { randomRow, randomColumn });
			platformBehaviour.SpawnObstacle();
			_generatedPlatforms.Add(platformBehaviour);

			maxAmount--;
		}
	}

	/// <summary>
	/// The top-left cell is never used. A top-row cell needs the lower-row cell one column to its
	/// left already taken; for example, top column 2 requires lower column 1.
	/// </summary>
	bool CanPlacePlatform(int row, int column, bool[,] usedPositions)
	{
		if (row == 0 && column == 0)
		{
			return false;
		}

		if (usedPositions[row, column])
			return false;

		if (row == 0 && column != 0 && !usedPositions[row + 1, column - 1])
			return false;

		return true;
	}	

	void ClearUsedPositions()
	{
		for (int i = 0; i < _usedPlatformPositions.GetLength(0); i++)
		{
			for (int j = 0; j < _usedPlatformPositions.GetLength(1); j++)
			{
				_usedPlatformPositions[i, j] = false;
			}
		}
	}

	void ClearUsedGroundPositions()
	{
		for (int i = 0; i < _usedGroundPositions.Length; i++)
		{
			_usedGroundPositions[i] = false;
		}
	}
}
