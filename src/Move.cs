/*
 * Moves the object each frame by speed times direction in x and y; speed 2 with direction (1,0)
 * covers 2 units a second.
 */
using UnityEngine;

public class Move : MonoBehaviour {
	
	public Vector3 direction = Vector3.zero;
	public float speed = 1f;
	
	// Update is called once per frame
	void Update () {
		
		transform.position = new Vector3(transform.position.x + speed * direction.x * Time.deltaTime, transform.position.y + speed * direction.y * Time.deltaTime, transform.position.z);
	
	}
}
