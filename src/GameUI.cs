/*
 * Puts this canvas on the Background sorting layer, drawn by the main camera.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		var canvas = GetComponent<Canvas>();
		canvas.sortingLayerName = "Background";
		canvas.worldCamera = Camera.main;
	}
}
