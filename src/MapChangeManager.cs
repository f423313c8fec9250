/*
 * Places a map so it joins the previous one, using the new map's local marker offsets: its left
 * edge meets the previous map's right marker and its top meets that map's bottom marker.
 */
using UnityEngine;

public class MapChangeManager : SingletonNotPersistent<MapChangeManager>
{
	public Vector3 GetNextMapPos(MapBehaviour map, bool isForParallax)
	{
		Vector3 prevMapRightWidthPointMapPos = MapManager.Instance.GetPrevMap().RightWidthPointMap.position;
		Vector3 prevMapBottomHeightPointMapPos = MapManager.Instance.GetPrevMap().BottomHeightPointMap.position;
		Vector3 nextMapLeftWidthPointMapLocalPos = map.LeftWidthPointMap.transform.localPosition;
		Vector3 nextMapTopHeightPointMapLocalPos = map.TopHeightPointMap.transform.localPosition;

		float widthPos;
		if (isForParallax)
			widthPos = Mathf.Abs(nextMapLeftWidthPointMapLocalPos.x)/2f;
		else
			widthPos = Mathf.Abs(nextMapLeftWidthPointMapLocalPos.x);

		// Example: a previous right edge at x 20 and a left marker at local x -10 give x 30, or 25
		// for parallax.
		float xPos = prevMapRightWidthPointMapPos.x + widthPos;
		float yPos = prevMapBottomHeightPointMapPos.y - Mathf.Abs(nextMapTopHeightPointMapLocalPos.y);

		return new Vector3(xPos, yPos, map.gameObject.transform.position.z);
	}
}
