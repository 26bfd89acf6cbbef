/*
 * Turns single-finger touches into swipe directions. GetFlick is polled each frame, records where
 * the first touch began and classifies the movement when that touch ends or is cancelled. Both
 * constructors set Unity's global multitouch flag, so the last instance created sets it for the
 * whole app.
 */
using UnityEngine;

public class FlickControl
{
	protected Touch[] touch;
	
	protected Vector2 			touchStartPos;
	protected Vector2 			touchEndPos;
	
	public enum FlickType{Touchd, Left, Right, Up, Down, None};
	
	public FlickControl() 
	{
		
		SetMultiTouchSupport(false);		// set to ignore multi touches for speed
		Initialize();
	}
	
	public FlickControl(bool multiTouchSupport){
		
		SetMultiTouchSupport(multiTouchSupport);
		Initialize();
	}

	private void Initialize()
	{	
		touchStartPos = Vector2.zero;
		touchEndPos = Vector2.zero;
	}
	
	public void SetMultiTouchSupport(bool b)
	{
		Input.multiTouchEnabled = b;
	}
	
	public bool GetMultiTouchSupport()
	{
		return Input.multiTouchEnabled;
	}
	
	public Touch[] GetTouches(){
		return touch;
	}
	
	/// <summary>
	/// Returns a direction only in the frame the first touch ends; every other frame gives None.
	/// </summary>
	public FlickType GetFlick()
	{
		// get all the touches
		touch = Input.touches;
		
		// If someone touch the screen of iphone, 
		// Generally, when you place finger on the screen, this function is called.
		if (touch.Length > 0)
		{
			// first Touch
			if (touch[0].phase == TouchPhase.Began) StartFlick(touch[0]);
			// finish
			if (IsTouchEnded()) {
				return GetFlickType(touch[0]);
			}
		}		
		return FlickType.None;
	}
	
	private void StartFlick(Touch t) 
	{
		touchStartPos=t.position;
	}
	
	private bool IsTouchEnded()
	{
		if(touch[0].phase == TouchPhase.Canceled || touch[0].phase == TouchPhase.Ended) return true;
		return false;
	}
	
	private FlickType GetFlickType(Touch t)
	{
		touchEndPos = t.position;
		
		float dx = touchEndPos.x - touchStartPos.x;
		float dy = touchEndPos.y - touchStartPos.y;
		float x = Mathf.Abs(dx);
		float y = Mathf.Abs(dy);
		// If neither axis moved more than 2 pixels, the touch counts as a tap (Touchd). Otherwise
		// the larger axis wins and a tie counts as vertical. From (100,100) to (90,130), dx is -10
		// and dy is 30, so the result is Up, since screen y grows upward.
		if (Mathf.Max(x, y) > 2)
		{
			if (x > y)
			{
				if (dx > 0) 
				{
					return FlickType.Right;
				}
				return FlickType.Left;
			}
			if (dy < 0) 
			{
				return FlickType.Down;
			}
			return FlickType.Up;
		}
		
		return FlickType.Touchd;
	}
}
