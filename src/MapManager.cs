/*
 * Tracks the previous, current and preselected next map indices. NextMap with a style jumps to the
 * matching map, resets it to the origin and swaps the parallax. NextMap without arguments advances
 * to the preselected random map and places it after the previous one. Each switch then picks a new
 * random next index.
 */
using UnityEngine;

public class MapManager : SingletonNotPersistent<MapManager>
{
	public MapBehaviour[] Maps;

	int _currentMapIndex;
	int _nextMapIndex;
	int _prevMapIndex;

	void Start()
	{
		SetNextMapIndex();
	}

	public MapBehaviour GetCurrentMap()
	{
		return Maps[_currentMapIndex];
	}

	public MapBehaviour GetPrevMap()
	{
		return Maps[_prevMapIndex];
	}

	public void NextMap(MapStyle mapStyle)
	{
		_prevMapIndex = _currentMapIndex;
		_currentMapIndex = GetMapIndex(mapStyle);
		SetNextMapIndex();

		FramesManager.Instance.GetCurrentFrame().SetUp();

		MapBehaviour map = Maps[_currentMapIndex];
		map.gameObject.SetActive(true);
		// Deactivation is skipped when the same map is picked again, so that map stays on.
		if (_prevMapIndex != _currentMapIndex)
		{
			Maps[_prevMapIndex].gameObject.SetActive(false);
		}
		map.GenerateAllMapObjects();

		ParallaxManager.Instance.TurnOffPrevParallax();
		ParallaxManager.Instance.NextParallaxBackground(map.MapStyle, Vector3.zero);

		map.gameObject.transform.position = Vector3.zero;
	}

	int GetMapIndex(MapStyle mapStyle)
	{
		for (int i = 0; i < Maps.Length; i++)
		{
			if (Maps[i].MapStyle == mapStyle)
				return i;
		}
		// A style with no match falls back to the first map.
		return 0;
	}

	public void NextMap()
	{
		_prevMapIndex = _currentMapIndex;
		_currentMapIndex = _nextMapIndex;
		
		SetNextMapIndex();

		MapBehaviour map = Maps[_currentMapIndex];
		
		map.gameObject.SetActive(true);
		map.GenerateAllMapObjects();

		Vector3 pos = MapChangeManager.Instance.GetNextMapPos(map, false);

		map.gameObject.transform.position = pos;

		ParallaxManager.Instance.NextParallaxBackground(map.MapStyle, pos);
	}

	public int GetRandomMapIndex()
	{
		if (Maps.Length == 1)
		{
			return _currentMapIndex;
		}
		else if (Maps.Length == 0)
		{
			Debug.LogWarning("There is no Maps in MapManager!");
			return 0;
		}

		int randomIndex = Random.Range(0, Maps.Length);
		// Rerolls until the index differs from the current one. The single-map case returns
		// earlier, so this loop can always finish.
		while(randomIndex == _currentMapIndex)
		{
			randomIndex = Random.Range(0, Maps.Length);
		}
		return randomIndex;
	}

	public void SetTriggerToPlatforms()
	{
		GetCurrentMap().SetTriggerToPlatforms();
	}

	void SetNextMapIndex()
	{
		_nextMapIndex = GetRandomMapIndex();
	}
}
