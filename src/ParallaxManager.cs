/*
 * Switches between parallax backgrounds by map style and remembers the previous index, so the old
 * background can be deactivated or toggled.
 */
using UnityEngine;

public class ParallaxManager : SingletonNotPersistent<ParallaxManager>
{
	public ParallaxBehaviour[] ParallaxBehaviours;

	private int _currentIndex;
	private int _prevIndex;
	
	void Start()
	{
		TurnCurrentParallax(true);
	}

	public void NextParallaxBackground(MapStyle mapStyle, Vector3 pos)
	{
		for (int i = 0; i < ParallaxBehaviours.Length; i++)
		{
			if (ParallaxBehaviours[i].MapStyle == mapStyle)
			{
				_prevIndex = _currentIndex;
				_currentIndex = i;

				ParallaxBehaviours[i].gameObject.SetActive(true);
				ParallaxBehaviours[i].transform.position = pos;
			}
		}
		// The newly selected background is switched off here. With no style match, the indices
		// stay the same and the current background is switched off.
		TurnCurrentParallax(false);
	}

	public ParallaxBehaviour CurrentParallax()
	{
		return ParallaxBehaviours[_currentIndex];
	}

	public void TurnCurrentParallax(bool isOn)
	{
		CurrentParallax().TurnActive(isOn);
	}

	public void TurnActivePrevParallax(bool isOn)
	{
		ParallaxBehaviours[_prevIndex].TurnActive(isOn);
	}

	public void TurnOffPrevParallax()
	{
		ParallaxBehaviours[_prevIndex].gameObject.SetActive(false);
	}
}
