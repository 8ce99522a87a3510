/*
 * Change-password panel: Save calls Validation and proceeds only when all fields are filled and
 * the new passwords match. It then shows the loading panel and sends a GameSparks
 * ChangeUserDetailsRequest. The response callback either reports success, stores the new token and
 * closes the panel, or reports a wrong old password; it stops the loading panel in both outcomes.
 * Close hides the panel through the Animator and clears all three inputs.
 */
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PasswordController
/// </summary>
public class PasswordController : MonoBehaviour
{
    public InputField OldPassword;
    public InputField NewPassword;
    public InputField RetypePassword;
    public Text MessageText;
    public LoadingController LoadingPanel;


    public void Close()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("ShowPwdPanel", false);
        }
        OldPassword.text = string.Empty;
        NewPassword.text = string.Empty;
        RetypePassword.text = string.Empty;
    }

    /// <summary>
    /// This is the validation method for password changing
    /// </summary>
    /// <returns><c>true</c>, if password is valid, <c>false</c> otherwise.</returns>
    private bool Validation()
    {
        // Checks run in order and stop at the first failure, so only one message is shown; for
        // example, with both new fields empty only the new password is reported.
        if(string.IsNullOrEmpty(OldPassword.text))
        {
            MessageText.text = "Old password is required.";
            return false;
        }
        if (string.IsNullOrEmpty(NewPassword.text))
        {
            MessageText.text = "New password is required.";
            return false;
        }
        if (string.IsNullOrEmpty(RetypePassword.text))
        {
            MessageText.text = "Retype pssword is required.";
            return false;
        }
        if(!string.Equals(NewPassword.text, RetypePassword.text))
        {
            MessageText.text = "New password and Retype password must be same.";
            return false;
        }
        return true;
    }

    /// <summary>
    /// Save password when it is valid.
    /// </summary>
    public void Save()
    {
        if(Validation())
        {
            LoadingPanel.Show();
            new ChangeUserDetailsRequest().SetOldPassword(OldPassword.text).SetNewPassword(NewPassword.text).Send((response) => {

                if (!response.HasErrors){
                    MessageText.text = "Your password has been changed.";
                    // This must run before Close, which empties NewPassword; in the reverse order
                    // the token would be saved from an empty string.
                    UserManager.instance.SaveToken(NewPassword.text, UserManager.instance.UserId);
                    this.Close();
                }
                else
                {
                    // Other error details leave the message unchanged and are only logged.
                    if("UNRECOGNISED".Equals(response.Errors.GetString("DETAILS")))
                    {
                        MessageText.text = "The oldPassword is wrong";
                    }
                    Debug.LogError(response.JSONString);
                }
                LoadingPanel.Stop();
            });
        }
    }
}
