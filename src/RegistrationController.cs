/*
 * Registration panel: Registration calls Field_Validation and, only if it passes, shows the
 * loading panel and sends a GameSparks RegistrationRequest, using the Email field as the user name
 * and UserName as the display name. On success it thanks the user and closes the panel through the
 * Animator's ShowReg flag; on error it logs the response and writes a message to MessageText. The
 * loading panel stops in both outcomes.
 */
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RegistrationController
/// </summary>
public class RegistrationController : MonoBehaviour
{
    public InputField UserName;
    public InputField Email;
    public InputField Password;
    public InputField RetypePassword;
    public Text MessageText;
    public LoadingController LoadingPanel;



    public void Close()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            // This only hides the panel; the entered field values stay in place.
            animator.SetBool("ShowReg", false);
        }
    }

    public void Registration()
    {
        if(Field_Validation())
        {
            LoadingPanel.Show();
            // Registration with GameSparks 
            new RegistrationRequest().SetDisplayName(UserName.text).SetPassword(Password.text).SetUserName(Email.text).Send((response) => {

                if (!response.HasErrors) {
                    MessageText.text = "Thank you for your registration.";
                    Close();
                }
                else
                {
                    //-----------------------------------
                    // Debug info GameSparks return JSON  
                    //-----------------------------------
                    Debug.LogError(response.JSONString);
                    MessageText.text = Email.text + " is already registered.";
                }
                LoadingPanel.Stop();
            });
        }
    }

    private bool Field_Validation()
    {
        // Checks stop at the first failure, so only one message appears; for example, an empty
        // username with an empty email reports only the username.
        if (string.IsNullOrEmpty(UserName.text))
        {
            MessageText.text = "Username is required field.";
            return false;
        }
        if(string.IsNullOrEmpty(Email.text))
        {
            MessageText.text = "Email is required field.";
            return false;
        }
        if (string.IsNullOrEmpty(Password.text))
        {
            MessageText.text = "Password is required field.";
            return false;
        }
        if (string.IsNullOrEmpty(RetypePassword.text))
        {
            MessageText.text = "RetypePassword is required field.";
            return false;
        }
        // This is an exact, case-sensitive ordinal comparison, so "Abc" and "abc" do not match.
        if(!string.Equals(Password.text, RetypePassword.text))
        {
            MessageText.text = "Password and Retype password must be same.";
            return false;
        }
        return true;
    }
}
