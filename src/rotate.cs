/*
 * Spins the attached object every frame about one local axis picked by a string, at speed degrees
 * per second scaled by frame time.
 */
using UnityEngine;

public class rotate : MonoBehaviour {

	/// <summary>
	/// Only "y", "x", "z" and "-z" are handled; any other value prints a message every frame
	/// instead of rotating.
	/// </summary>
	public string rotate_along="y";
	public float speed=10.0f;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (rotate_along=="y") {
			transform.Rotate (0, speed*Time.deltaTime, 0);
	}
		else if(rotate_along=="x"){
			transform.Rotate(speed*Time.deltaTime,0,0);
		}
		else if(rotate_along=="z"){
			transform.Rotate(0,0,speed*Time.deltaTime);
		}
		else if(rotate_along=="-z"){
			transform.Rotate(0,0,-speed*Time.deltaTime);			
		}
		else{
			print ("please! check your cordinate for rotating for "+gameObject.name);
		}
	}
}
