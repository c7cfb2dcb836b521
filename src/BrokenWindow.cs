/*
 * On each enable, hides the sprite when the happier game-over option is on and moves it to a
 * random x taken from xPositions, which needs at least one entry.
 */
using UnityEngine;

public class BrokenWindow : MonoBehaviour {
	public float[] xPositions;

	// Use this for initialization
	void OnEnable () {
		gameObject.GetComponent<SpriteRenderer>().enabled = !Options.happierGameOver;
		int index = Random.Range(0, xPositions.Length);
		transform.position = new Vector3(xPositions[index], transform.position.y, transform.position.z);
	}
}
