/*
 * Turns one finger's swipe into a SwipeRight, SwipeLeft, SwipeUp or SwipeDown message to this
 * GameObject. It compares where the first touch began with where it ended.
 */
using StateStorageCore;
using UnityEngine;

public class ZENMEZOSwipeController : MonoBehaviour{

	private Touch _LastTouch;
	[SerializeField]
	private float _Distance;

	protected void Update () 
	{
		if(Input.touchCount == 0) {
			return;
		}

		switch(Input.touches[0].phase) 
		{
		case TouchPhase.Began:
			_LastTouch = Input.touches[0];
			break;
		
		case TouchPhase.Ended:
			float xdiff = Input.touches[0].position.x - _LastTouch.position.x;
			float ydiff = Input.touches[0].position.y - _LastTouch.position.y;
			// The axis with the larger movement decides the direction. For example, with _Distance
			// 50, a move of 120 right and 30 up sends SwipeRight. A move of 40 right and 10 up
			// sends nothing.
			if((Mathf.Abs(xdiff) > Mathf.Abs(ydiff))){
				if(xdiff > _Distance) {
					SendMessage("SwipeRight");
				} else if(xdiff < -_Distance) {
					SendMessage("SwipeLeft");
				}
			} else {
				if(ydiff > _Distance) {
					SendMessage("SwipeUp");
				} else if(ydiff < -_Distance) {
					SendMessage("SwipeDown");
				}
			}
			break;
		}
	}
}
