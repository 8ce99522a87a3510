/*
 * Signs a player in through a GameSparks authentication request, after checking that neither the
 * email nor the password field is empty. On success, the response's script data fills in
 * experience and the Facebook flag on the shared UserManager, the user and the encrypted password
 * are stored, and the Menu scene loads. On failure, an error message is shown. The loading panel
 * is shown before the request and stopped inside the callback on both paths.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class AuthController : MonoBehaviour 
{
	public Text MessageText;
	public InputField Email;
	public InputField Password;

	public RectTransform RegistrationPanel;
	public LoadingController LoadingPanel;

	void Start () 
	{

	}

	/// <summary>
	/// Checks email before password and stops at the first empty field, so only one red error
	/// message shows at a time.
	/// </summary>
	bool Field_Validation()
	{
		if (string.IsNullOrEmpty (Email.text))
		{
			MessageText.text = "Email field is require.";
			MessageText.color = new Color (1, 0.2f, 0.2f, 0.8f);
			return false;
		}
		if (string.IsNullOrEmpty (Password.text))
		{
			MessageText.text = "Password field is require.";
			MessageText.color = new Color (1, 0.2f, 0.2f, 0.8f);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Turns the panel's Animator on and sets ShowReg, which lets its animation bring the
	/// registration panel in; nothing happens if the panel has no Animator.
	/// </summary>
	public void Registration()
	{
		var animator = RegistrationPanel.GetComponent<Animator>();
		if (animator != null)
		{
			animator.enabled = true;
			animator.SetBool ("ShowReg", true);
		}
	}

	public void Login()
	{
		if (!Field_Validation ()) return;
		LoadingPanel.Show ();
		new AuthenticationRequest()
			.SetUserName(Email.text)
			.SetPassword(Password.text)
			.Send((response) => 
			{
				if(!response.HasErrors)
				{
					Debug.Log("Authentication success.");
					// If the script data has no Experience value, experience falls back to 0.
					UserManager.instance.Experience = response.ScriptData.GetInt("Experience") ?? 0;
					var externalIds = response.ScriptData.GetGSData ("ExternalIds");
					// True only when ExternalIds exists and holds a non-empty FB entry.
					UserManager.instance.HasFacebook = externalIds != null && !string.IsNullOrEmpty(externalIds.GetString("FB"));

					// SaveUser stores the user id that UserManager.Secret later uses to find the
					// entry SaveToken writes.
					UserManager.instance.SaveUser (response.UserId, Email.text, response.DisplayName);
					UserManager.instance.SaveToken (Password.text, response.UserId);
					UserManager.instance.IsAuth = true;
					SceneManager.LoadScene("Menu");
				}
				else
				{
					Debug.LogError(response.JSONString);
					UserManager.instance.IsAuth = false;
					MessageText.text = "Authenticatin failed.";
				}

				// Runs on both branches; the LoadScene call above does not end this callback, so
				// the panel is still stopped.
				LoadingPanel.Stop ();
			});
	}

	public void BackToHome()
	{
		SceneManager.LoadScene ("Home");
	}
}
