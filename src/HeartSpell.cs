/*
 * Moves the object up ten units per second; DestroyNow adds one to Globalizer.Life and then
 * removes the object.
 */
using UnityEngine;

public class HeartSpell : MonoBehaviour {	
	void Update () {
		var movement = new Vector3 (0, 10, 0);
		movement *= Time.deltaTime;
		transform.Translate (movement);
	}

	public void DestroyNow()
	{
        Globalizer.Life++;
        Destroy(gameObject);
	}
}
