/*
 * Raises OnPlayerEnterEndMap when an object tagged Player enters its trigger. It raises
 * OnCameraLeftCornerEndMap once, when the main camera's right viewport edge passes its x.
 * WaitCameraLeftCornerEndMap arms that second event again.
 */
using UnityEngine;

public class TriggerEndMapBehaviour : MonoBehaviour 
{
	public System.Action OnPlayerEnterEndMap = () => {};
	public System.Action OnCameraLeftCornerEndMap = () => {};
	private bool _waitCameraLeftCornerEndMap = true;

	void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.CompareTag("Player"))
		{
			OnPlayerEnterEndMap();
		}
	}

	public void WaitCameraLeftCornerEndMap()
	{
		_waitCameraLeftCornerEndMap = true;
	}
	
	void Update()
	{
		float camRightCornerPos = Camera.main.ViewportToWorldPoint(new Vector2(1, 1)).x;
		if (camRightCornerPos > transform.position.x && _waitCameraLeftCornerEndMap)
		{
			_waitCameraLeftCornerEndMap = false;

			OnCameraLeftCornerEndMap();
		}
	}
}
