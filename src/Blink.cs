/*
 * Toggles the renderer's visibility whenever a countdown runs out, alternating hidden and shown
 * periods.
 */
using UnityEngine;

public class Blink : MonoBehaviour {
    public float hiddenDuration = 0.5f;
    public float shownDuration = 0.5f;
    private float remainingTime;

    void Start() {
    }

    // Update is called once per frame
    void Update() {
        remainingTime -= Time.deltaTime;
        if (remainingTime <= 0) {
            // Visible now means it is about to hide, so hiddenDuration applies.
            remainingTime = GetComponent<Renderer>().enabled ? hiddenDuration : shownDuration;
            GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
        }
    }
}
