/*
 * Shows the application version in a text field when the scene starts, and returns to the Home
 * scene on request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AboutController : MonoBehaviour 
{
	public Text VersionText;

	void Start ()
	{
		VersionText.text = Application.version;
	}
	
	public void BackMenu()
	{
		SceneManager.LoadScene ("Home");
	}
}
