/*
 * Passes the current scene index to the animator as LevelCount; NextLevel loads
 * Globalizer.NextScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelUpController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Animator animator = GetComponent<Animator> ();
	    animator.SetInteger("LevelCount", Globalizer.Scene);
	}
	

	public void NextLevel()
	{
		SceneManager.LoadScene (Globalizer.NextScene);
	}
}
