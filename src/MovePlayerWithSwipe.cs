/*
 * Polls its own FlickControl every physics step and discards the result, since every case is
 * empty; creating it in Start also turns off multitouch app-wide.
 */
using UnityEngine;

public class MovePlayerWithSwipe : MonoBehaviour {
	
	public FlickControl objFlick;
	
	void Awake(){
		
	}
	// Use this for initialization
	void Start () {
		objFlick=new FlickControl(false);
	}
	
	void FixedUpdate () {
		Flick();
	}
	
	void OnTriggerEnter(Collider other) {
		
	}
	
	void Flick(){
		switch (objFlick.GetFlick())
		{
		case FlickControl.FlickType.None:
			break;
		case FlickControl.FlickType.Touchd:
			break;
		case FlickControl.FlickType.Up:
			break;
		case FlickControl.FlickType.Down:
			break;
		case FlickControl.FlickType.Left:
			break;
		case FlickControl.FlickType.Right:
			break;
		}
	}
}
