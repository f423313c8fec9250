/*
 * At start, applies a torque of 800 to the Rigidbody2D of each direct child that has a
 * HingeJoint2D, so hinged parts start turning.
 */
using UnityEngine;

public class ObstacleRotationBehaviour : MonoBehaviour 
{
	private void Start () 
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).GetComponent<HingeJoint2D>() != null)
				transform.GetChild(i).GetComponent<Rigidbody2D>().AddTorque(800f, ForceMode2D.Force);
		}
	}
}
