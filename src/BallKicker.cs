/*
 * Sets rigidbody velocity from mouse movement since SoccerGame's last stored screen position,
 * divided by five.
 */
using UnityEngine;

[System.Serializable]
public class BallKicker : MonoBehaviour {


	public void Start () {
	}
	public void Update () {
	}
	
	public void Kick() { 
		print("kick2:");
		rigidbody.velocity = new Vector3((Input.mousePosition.x - SoccerGame.LastScreenX)/5, 0, (Input.mousePosition.y - SoccerGame.LastScreenY)/5);
	}
}
