/*
 * Handles pause, resume and the in-game menu buttons. Pause sets Globalizer.IsPause, mutes the
 * sound, shows the menu through the animator and hides the pause button. Resume adds a copy of
 * Counter and starts ResumeProcess, which hides the menu and lifts the pause three seconds later.
 * A system pause of the app calls Pause unless the game is already paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {
	public AudioSource GlobalSound;
	public GameObject Player;
	// Use this for initialization
	public Button PauseButton;

	void OnApplicationPause(bool pauseStatus) {
		if (!Globalizer.IsPause && pauseStatus) {
			Pause ();
		}
	}

	IEnumerator ResumeProcess ()
	{	    
	    Animator menu_animator = GetComponent<Animator>();
        menu_animator.enabled = true;
        menu_animator.SetBool("ShowMenu", false);

	    // Play stays paused for these three seconds after the menu starts hiding.
	    yield return new WaitForSeconds(3f);

        Globalizer.IsPause = false;
		GlobalSound.mute = false;

		PauseButton.GetComponent<Image> ().enabled = true;
	}

	public void StopTimeScale()
	{
		Debug.Log ("Stop TimeScale.");
	}

	public Text Counter;

	public void Resume()
	{
		Text counter = Instantiate<Text> (Counter);
		counter.transform.parent = this.transform;
		counter.transform.position = new Vector3(0,0,0);


		StartCoroutine ("ResumeProcess");		
	}

	public void Pause()
	{
		Globalizer.IsPause = true;
		GlobalSound.mute = true;

        Animator menu_animator = GetComponent<Animator>();
        menu_animator.enabled = true;
        menu_animator.SetBool("ShowMenu", true);

		PauseButton.GetComponent<Image> ().enabled = false;
	}

	public void BackToMenu()
	{
		SceneManager.LoadScene("Home");
	}

	public void Restart()
	{
        // Globalizer state is reset before the first level is loaded again.
        Globalizer.init();

        SceneManager.LoadScene("Level-1");
	}

	public void Exit()
	{
        Application.Quit ();
	}
}
