/*
 * Counts a static counter down from StartCounter, shows each value in the Text, and destroys the
 * object when the counter reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResumeController : MonoBehaviour {
	public int StartCounter = 3;
	static int counter = 0;

	// Use this for initialization
	void Start () {
		counter = StartCounter;
	}
	
	public void ReduceCount () {
		counter--;
		if (counter <= 0) {
			Destroy (gameObject);			
		} else {
			GetComponent<Text>().text = counter.ToString();
		}
	}
}
