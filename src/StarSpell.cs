/*
 * Moves up ten units per second; DestroyNow loads a bomb, adds a flare from MAX_SCENE onward, and
 * then destroys the object.
 */
using UnityEngine;

public class StarSpell : MonoBehaviour {

	void Update () {
		var movement = new Vector3 (0, 10, 0);
		movement *= Time.deltaTime;
		transform.Translate (movement);
	}

	public void DestroyNow()
	{
		Globalizer.loadBomb ();
		if (Globalizer.Scene >= Constants.MAX_SCENE) {
			Globalizer.LoadFlare();
		}
		Destroy (gameObject);
	}
}
