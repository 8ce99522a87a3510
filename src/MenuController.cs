/*
 * Runs the home menu: it sets up the Facebook SDK, links a Facebook login to the GameSparks
 * player, sends app invites and loads the other menu scenes. The loading panel is shown in Start
 * and stopped where each path ends: when no link is needed, when the GameSparks link answers, or
 * when a login, a permission request or an invite finishes. FacebookLoginCallback passes a fresh
 * token to GameSparkLink, and a GameSparks error that asks for the session to be re-established
 * starts the Facebook login again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using API = GameSparks.Api.Requests;
using System.Collections.Generic;

public class MenuController : MonoBehaviour
{
    public Text MessageText;

    public Text TitleText;
    public Button FacebookButton;
    public Button FriendButton;

    public RectTransform LevelPanel;
    public RectTransform PasswordPanel;

    public LoadingController LoadingPanel;
    private List<string> permissions;

    /// <summary>
    /// The same three read permissions are requested at every login; user_friends is the one
    /// Facebook() checks before it sends an invite.
    /// </summary>
    public MenuController()
    {
        permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
    }

    void Awake()
    {
        // On first load Init runs, and InitCallBack later activates the app and refreshes the
        // button; if the SDK is already set up, only ActivateApp is called here.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallBack);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    void Start()
    {
        LoadingPanel.Show();
        FacebookButton_SetText();

        TitleText.text = UserManager.instance.UserName;
    }

    void GameSparkLink(string tokenString)
    {
        // An empty or null token sends no request.
        if (string.IsNullOrEmpty(tokenString))
        {
            return;
        }

        new API.FacebookConnectRequest()
            .SetAccessToken(tokenString)
            .SetDoNotLinkToCurrentPlayer(false)
            .SetSyncDisplayName(true)
            .Send((FBResponse) =>
            {
                if (FBResponse.HasErrors)
                {
                    Debug.Log(FBResponse.JSONString);
                    MessageText.text = "Something failed when connecting with Facebook.";
                    if (FBResponse.ReEstablishSession)
                    {
                        FB.LogInWithReadPermissions(permissions, FacebookLoginCallback);
                    }
                }
                else
                {
                    Debug.Log("Gamesparks Facebook Login Successful");
                    MessageText.text = "Connected to facebook.";
                    FacebookButton.GetComponentInChildren<Text>().text = "Invite Friends";
                }
                LoadingPanel.Stop();
            });
    }

    void FacebookButton_SetText()
    {
        // The button is usable only once the SDK is initialised; this method runs again from
        // InitCallBack after Init completes.
        FacebookButton.interactable = FB.IsInitialized;
        // A Facebook login that GameSparks does not yet record is linked with the current token;
        // in every other case the button offers to connect and loading stops here.
        if (FB.IsLoggedIn && !UserManager.instance.HasFacebook)
        {
            GameSparkLink(AccessToken.CurrentAccessToken.TokenString);
        }
        else
        {
            FacebookButton.GetComponentInChildren<Text>().text = "Facebook connect";
            LoadingPanel.Stop();            
        }
    }

    public void Logout()
    {
        UserManager.instance.Logout();
        SceneManager.LoadScene("Auth");
    }   

    public void Message()
    {
        SceneManager.LoadScene("Messages");
    }

    public void Ranking()
    {
        SceneManager.LoadScene("Ranking");
    }

    public void BackToMenu()
    {
        SceneManager.LoadScene("Home");
    }

    public void ScoreBoard()
    {   
        SceneManager.LoadScene("ScoreBoard");
    }

    public void ChangePassword()
    {
        // The panel opens only if it has an Animator, which is enabled first so that the
        // ShowPwdPanel bool takes effect.
        var pwdPanelAnimator = PasswordPanel.GetComponent<Animator>();

        if(pwdPanelAnimator != null)
        {
            pwdPanelAnimator.enabled = true;
            pwdPanelAnimator.SetBool("ShowPwdPanel", true);
        }

    }

    public void FriendList()
    {
        SceneManager.LoadScene("FriendList");
    }

    #region Facebook

    public void Facebook()
    {
        LoadingPanel.Show();
        // Logged in with user_friends: invite now. Logged in without it: request the permissions
        // again and relabel the button on success. Not logged in: log in, then link through
        // FacebookLoginCallback.
        if (FB.IsLoggedIn)
        {
            if (AccessToken.CurrentAccessToken.Permissions.Contains("user_friends"))
            {
                InviteMyFriends();
            }
            else
            {
                FB.LogInWithReadPermissions(permissions, (result) =>
                {
                    if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
                    {
                        Debug.Log("Permission result->" + result.RawResult);
                        MessageText.text = "Thank you for a permission.";
                        FacebookButton.GetComponentInChildren<Text>().text = "Invite Friends";

                    }
                    else
                    {
                        Debug.Log("Permission result->" + result.RawResult);
                        MessageText.text = "Facebook permission failed.";
                    }
                    LoadingPanel.Stop();
                });
            }            
        }
        else
        {
            FB.LogInWithReadPermissions(permissions, FacebookLoginCallback);
        }
    }

    void InviteMyFriends()
    {
        // An invite needs both an initialised SDK and a login; its result arrives in
        // AppInviteCallback, which stops the loading panel.
        if (FB.IsInitialized)
        {
            if (FB.IsLoggedIn)
            {
                FB.Mobile.AppInvite(new System.Uri("https://fb.me/APP_LINK_ID"),
                    new System.Uri("https://images.example/invite-preview.png"),
                        AppInviteCallback);
            }
            else
            {
                MessageText.text = "You didn't connect to facebook. Click \"Facebook Connect\" button first.";
            }
        }
    }

    void AppInviteCallback(IAppInviteResult result)
    {
        // Success is judged only by an empty error string.
        if (string.IsNullOrEmpty(result.Error))
        {
            MessageText.text = "Thank you for your invitation.";
        }
        else
        {
            Debug.LogError(result.RawResult);
            MessageText.text = "Facebook invitation has failed.";
        }
        LoadingPanel.Stop();
    }

    void InitCallBack()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            FacebookButton_SetText();
        }
    }

    void FacebookLoginCallback(ILoginResult result)
    {
        // A login counts only with no error and no cancel. On failure the loading panel stops
        // here; on success GameSparkLink's callback stops it.
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            GameSparkLink(result.AccessToken.TokenString);
        }
        else
        {
            Debug.LogError(result.RawResult);
            MessageText.text = "Facebook Login Failed.";
            LoadingPanel.Stop();
        }
    }
    #endregion
}
