/*
 * Groups the parallax layers of one map style. On Awake it walks the child hierarchy depth first
 * and collects each ParallaxObjectBehaviour on its descendants. TurnActive then passes the on or
 * off state to each of them and stores it in IsOn.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxBehaviour : MonoBehaviour
{
	public MapStyle MapStyle;
	public bool IsOn;

	private List<ParallaxObjectBehaviour> _parallaxObjectBehaviours = new List<ParallaxObjectBehaviour>();

	private void Awake() 
	{
		SearchInChildrens(transform);
	}

	void SearchInChildrens(Transform parent)
	{
		if (parent.transform.childCount > 0)
		{
			for (int i = 0; i < parent.transform.childCount; i++)
			{
				if (parent.transform.GetChild(i).GetComponent<ParallaxObjectBehaviour>() != null)
				{
					_parallaxObjectBehaviours.Add(parent.transform.GetChild(i).GetComponent<ParallaxObjectBehaviour>());
				}
				if(parent.transform.GetChild(i).transform.childCount > 0)
				{
					SearchInChildrens(parent.transform.GetChild(i));
				}
			}
		}
	}

	public void TurnActive(bool isOn)
	{
		for (int i = 0; i < _parallaxObjectBehaviours.Count; i++)
		{
			_parallaxObjectBehaviours[i].TurnActive(isOn);
		}
		IsOn = isOn;
	}
}
