/*
 * Receives 2D trigger entries, but its handler takes no action.
 */
using UnityEngine;

public class GameOverTrigger : MonoBehaviour {
	
	void OnTriggerEnter2D(Collider2D collider) {
	}
}
