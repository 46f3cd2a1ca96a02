/*
 * Whenever the ShapeBehaviour component goes missing, re-adds one after a 0.6 second delay,
 * carrying the shape captured in Awake.
 */
using UnityEngine;
using System.Collections;


public class ShapeTest : MonoBehaviour {

	Shape shape;
	bool replacing;
	float delay = 0.6f;

	public ShapeTest () {
	    
	}

	void Awake () {
		shape = GetComponent<ShapeBehaviour>().shape;
	}
	void Update () {
		// The replacing flag stops Update from starting another coroutine while one is still
		// waiting.
		if ((GetComponent<ShapeBehaviour>() == null) && !replacing) {
			replacing = true;
			StartCoroutine(Replace());
		}
	}

	IEnumerator Replace () {
		yield return new WaitForSeconds(delay);
		gameObject.SetActive(false);
		ShapeBehaviour shapeBehaviour = gameObject.AddComponent<ShapeBehaviour>();
		shapeBehaviour.shape = shape;
		gameObject.SetActive(true);
		replacing = false;
	}
}
