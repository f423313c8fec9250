/*
 * Holds the spawn counts and platform obstacle chance that map sections and platforms read. Offers
 * two helpers: one collects a parent's direct children in order, the other calls back with
 * distinct random indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapsGeneratorManager : SingletonNotPersistent<MapsGeneratorManager>
{
	public int AmountOfPlatforms;
	public int AmountOfGroundObstacles;
	[Range(0, 100)]public int PercentOfObstacleOnPlatform;
	public int AmountOfCoins;
	public int AmountOfMangas;

	public Transform[] GetPositions(Transform positionParent)
	{
		Transform[] poses = new Transform[positionParent.childCount];
		for (int i = 0; i < positionParent.transform.childCount; i++)
		{
			poses[i] = positionParent.GetChild(i);
		}
		return poses;
	}

	public void HandleSpawn(int maxAmount, int positionsLength, System.Action<int> onHandleSpawn)
	{
		List<int> randomIndexes = new List<int>();

		// Repeated indices retry without counting, so maxAmount must not exceed positionsLength.
		while(maxAmount > 0)
		{
			int randomIndex = Random.Range(0, positionsLength);
			if (randomIndexes.Contains(randomIndex))
				continue;

			randomIndexes.Add(randomIndex);

			onHandleSpawn(randomIndex);

			maxAmount--;
		}
	}
}
