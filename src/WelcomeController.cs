/*
 * Runs the welcome screen. It shows the app version, registers an authentication handler that logs
 * the saved user in again, and loads Home once player data arrives, or Auth on failure or timeout.
 * Update counts waitingTime down from the loading panel's LoadingLife and sends the player to Auth
 * when it runs out. GoToScene acts only while Welcome is the active scene.
 */
using System;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WelcomeController : MonoBehaviour {
	public LoadingController LoadingPanel;
	public Text CurrentVersion;
    float waitingTime;
	
	// Use this for initialization
	void Start () 
	{
	    CurrentVersion.text = Application.version;
        AutoLogin();

	    waitingTime = LoadingPanel.LoadingLife;
	    if (SceneManager.GetActiveScene().name == "Welcome")
	    {
	        LoadingPanel.Show();
        }
    }
	
	void GoToScene (string sceneName) 
    {
        if (SceneManager.GetActiveScene().name == "Welcome")
        {
            SceneManager.LoadScene(sceneName);
            LoadingPanel.Stop();
        }
	}

	void AutoLogin ()
	{	
		// The handler runs when GameSparks reports authentication. A different player with a
		// stored email and secret is signed in again with those; the same player goes straight to
		// loading data; any other case does nothing here and is left to the timeout.
		GS.GameSparksAuthenticated = (playerId) => {
			if (!string.IsNullOrEmpty(UserManager.instance.Secret)
			    && !string.IsNullOrEmpty(UserManager.instance.Email)
			    && playerId != UserManager.instance.UserId) 
			{
				new AuthenticationRequest()
				.SetUserName(UserManager.instance.Email)
				.SetPassword(UserManager.instance.Secret)
				.Send((response) => {
					if (!response.HasErrors) 
					{
						Debug.Log("Auto Authentication Success.");
						UserManager.instance.IsAuth = true;
						FillUserData();
					} 
					else 
					{
						Debug.Log("Auto Authentication Failed.");
						UserManager.instance.IsAuth = false;
                        GoToScene("Auth");
					}
				});
			}
			else if (playerId == UserManager.instance.UserId)
			{
				UserManager.instance.IsAuth = true;
				FillUserData();
			}
		};
	}

	/// <summary>
	/// Releases the static handler, which holds this controller, when the scene is unloaded.
	/// </summary>
	void OnDestroy ()
	{
		GS.GameSparksAuthenticated = null;
	}

	void FillUserData ()
	{
		if (GS.Available) {
			new LogEventRequest()
			.SetEventKey(Constants.GameSparks.INIT_SHORTCODE)
			.Send((response) => {
				if (!response.HasErrors)
				{
					GSData playerData = response.ScriptData.GetGSData("Player_Data");
					// A missing Experience value becomes 0.
					UserManager.instance.Experience = playerData.GetInt("Experience") ?? 0;
					UserManager.instance.SaveUser(playerData.GetString("PlayerId"), playerData.GetString("Email"), playerData.GetString("UserName"));

					GSData externalIds = playerData.GetGSData("ExternalIds");
					// Facebook counts as linked only when ExternalIds holds a non-empty FB id.
					UserManager.instance.HasFacebook = externalIds != null && !string.IsNullOrEmpty(externalIds.GetString("FB"));

					GSData systemData = response.ScriptData.GetGSData("System_Data");
					string version = systemData.GetString("version");
					// A server version that differs from Application.version opens the store
					// listing.
					if (!version.Equals(Application.version))
					{
						Debug.Log("Update new version.");
						Application.OpenURL("market://details?id=com.belmetor.AirShipBomber");
					}
				}
				// Home is loaded even when the request failed.
				GoToScene("Home");
			});
		}
	}

	void Update () {
		if (waitingTime <= 0) {
			GoToScene ("Auth");
		} else {
			waitingTime -= Time.deltaTime;
		}
	}
}
