/*
 * Removes the obstacle by recycling its game object when it is hit.
 */
using UnityEngine;

public class ObstacleFightBehaviour : MonoBehaviour
{
	public void GetHit()
	{
		gameObject.Recycle();
	}
}
