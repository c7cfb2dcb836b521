using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// Only the most recent callback runs on back. It is not removed automatically, so its owner must
/// call PopCallback when its screen closes.
/// </summary>
public class BackButtonManager : Singleton<BackButtonManager> {
    /// <summary>
    /// The callbacks stack.
    /// A callback is be to called when the back button is pressed.
    /// </summary>
    List<Action> callbacksStack = new List<Action>();

    /// <summary>
    /// Adds a callback to the callbacks stack.
    /// </summary>
    /// <param name="callback">Action to do</param>
    public void PushCallback(Action callback) {
        callbacksStack.Add(callback);
    }

    /// <summary>
    /// Removes the last callback added to the callbacks stack.
    /// </summary>
    public void PopCallback() {
        // Popping an empty stack does nothing.
        if (callbacksStack.Count > 0) {
            callbacksStack.RemoveAt(callbacksStack.Count - 1);
        }
    }

    private void OnBackButtonPressed() {
        if (callbacksStack.Count > 0) {
            callbacksStack[callbacksStack.Count - 1]();
        }
    }

    void Update() {
        // On Android the hardware back button reports as KeyCode.Escape.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            OnBackButtonPressed();
        }
    }
}
