/*
 * Each frame, holding either mouse button turns the object with mouse motion, and pitch is kept
 * within -80..80. Axis input then moves it in its own horizontal plane at a speed scaled by frame
 * time. Finally it is dropped to hoverDistance above whatever a downward ray hits. Start seeds the
 * stored angles from the transform.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Fly : MonoBehaviour
{
	// Rotation
	public float speed = 10f;
	public float hoverDistance = 5f;
	public float rotateSpeed = 10f;
	private Vector3 rotation;
	private int yMinLimit = -80;
	private int yMaxLimit = 80;
	
	public void Start () {
	    rotation = transform.eulerAngles;
	    // The engine reads the pitch back in 0..360; an upward pitch such as 350 is -10 for the clamp.
	    if (rotation.x > 180)
		rotation.x -= 360;
	}
	
	public void Update () {
	    // Rotation
	    if (Input.GetMouseButton(0) || Input.GetMouseButton(1)) {
		rotation.y += Input.GetAxis("Mouse X") * rotateSpeed;
		rotation.x += -Input.GetAxis("Mouse Y") * rotateSpeed;
	    }
	    // Clamping runs every frame, even without mouse input, so an out-of-range starting pitch
	    // is pulled in on the first Update.
	    rotation.x = Mathf.Clamp (rotation.x, yMinLimit, yMaxLimit);
	    transform.eulerAngles = rotation;
	
	    // Movement
	    transform.Translate(Input.GetAxis("Horizontal") * Time.deltaTime * speed, 0, Input.GetAxis("Vertical") * Time.deltaTime * speed);
	
	    RaycastHit hit;

		// The ray starts 1000 units up so it finds the ground beneath even after the object has
		// sunk below it; on a miss the height stays where Translate left it.
		if (Physics.Raycast (transform.position + Vector3.up * 1000, -Vector3.up, out hit))
			transform.position = hit.point + Vector3.up * hoverDistance;
	}
	
	public void Main()
	{
	}
}
