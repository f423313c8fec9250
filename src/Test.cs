/*
 * Lets keypad keys drive a Spine skeleton on the same object. Keypad 1 loops "run" on track 0, and
 * keypad 2 plays "attack" once, replacing what track 0 was playing.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;

public class Test : MonoBehaviour
{
    private SkeletonAnimation _skeletonAnimation;    
	void Start () 
	{
	    _skeletonAnimation = GetComponent<SkeletonAnimation>();
    }
    
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Keypad1))
		{
			_skeletonAnimation.state.SetAnimation(0, "run",true);
		}
		if (Input.GetKeyDown(KeyCode.Keypad2))
		{
		    _skeletonAnimation.state.SetAnimation(0, "attack",false);
		}
    }
}
