/*
 * Describes one map: its style, four marker transforms whose distances give its width and height,
 * the sections it refills, and the respawn points gathered from the direct children of
 * RessurationPointsParent at start. Each MapObjectBehaviour does the spawning and calls back here
 * for the platform prefab and for random obstacle prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapBehaviour : MonoBehaviour
{
	public MapStyle MapStyle;
	public TriggerEndMapBehaviour TriggerEndMapBehaviour;

	[Header("Map Size")]
	public Transform LeftWidthPointMap;
	public Transform RightWidthPointMap;
	public Transform BottomHeightPointMap;
	public Transform TopHeightPointMap;

	[Header("Map Generator")]
	public MapObjectBehaviour[] MapObjects;
	public GameObject PlatformPrefab;
	public MapObstacleElement[] ObstaclePrefabs;
	public Transform RessurationPointsParent;

	List<Transform> RessurationPoints = new List<Transform>();

	private void Start() 
	{
		for (int i = 0; i < RessurationPointsParent.childCount; i++)
		{
			RessurationPoints.Add(RessurationPointsParent.GetChild(i));
		}
	}

	/// <summary>
	/// Returns the respawn point with the largest x that is still strictly left of the player. For
	/// points at x 2, 5 and 9 and a player at x 7, it returns the point at x 5. If no point lies to
	/// the left, the result is Vector3.zero.
	/// </summary>
	public Vector3 GetNearestResPos(float playerXPos)
	{
		Vector3 nearestResPos = Vector3.zero;
		bool found = false;
		for (int i = 0; i < RessurationPoints.Count; i++)
		{
			Transform ressurationPoint = RessurationPoints[i];
			if (playerXPos > ressurationPoint.position.x)
			{
				if (!found || nearestResPos.x < ressurationPoint.position.x)
				{
					nearestResPos = ressurationPoint.position;
					found = true;
				}	
			}
		}
		return nearestResPos;
	}

	public void SetTriggerToPlatforms()
	{
		for (int i = 0; i < MapObjects.Length; i++)
		{
			MapObjects[i].SetTriggerToPlatforms();
		}
	}

	public float GetWidth()
	{
		return Vector2.Distance(RightWidthPointMap.position, LeftWidthPointMap.position);
	}

	public float GetHeight()
	{
		return Vector2.Distance(TopHeightPointMap.position, BottomHeightPointMap.position);
	}

	public void GenerateAllMapObjects()
	{
		for (int i = 0; i < MapObjects.Length; i++)
		{
			MapObjects[i].SpawnObjects(this);
		}
	}

	public MapObstacleElement GetRandomObstaclePrefab()
	{
		return ObstaclePrefabs[Random.Range(0, ObstaclePrefabs.Length)];
	}
}
