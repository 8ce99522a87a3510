/*
 * Player detail panel: LoadData shows the loading panel and fills the fields with placeholders.
 * When GameSparks is available, it sends a PLAYER_DETAIL log event for the player and copies the
 * returned Player_Data into the texts, flag, level and status. Each path ends in SlideIn, which
 * opens the panel through the Animator and stops the loading panel; SlideOut closes the panel. The
 * level shown comes from LevelCalculator's cumulative experience curve.
 */
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PlayerDetailController
/// </summary>
public class PlayerDetailController : MonoBehaviour
{
    #region Public members
    public Text RankText;
    public Text LevelText;
    public Text ExperienceText;
    public InputField UserNameInput;
    public InputField EmailInput;
    public InputField PlayerIDInput;
    public Text TotalMatchesText;
    public Text BestScoreText;
    public Image Flag;
    public Text CountryText;
    public Image OnlineStatus;
    public Text StatusText;
    public Color OnlineColor;
    public Color OfflineColor;
    /// <summary>
    /// The loading.
    /// </summary>
    public LoadingController LoadingPanel;
    #endregion

#region Public methods
    public void LoadData(string playerId)
    {
        LoadingPanel.Show();

        // Only the first five characters are shown, so playerId must have at least five characters
        // or Substring throws.
        PlayerIDInput.text = playerId.Substring(0, 5) + "-xxxxx";
        // Placeholders are set first so that values from a previously viewed player do not remain
        // while loading or when the request fails.
        RankText.text = "-";
        BestScoreText.text = "Unknown";
        ExperienceText.text = "Unknown";
        LevelText.text = "-";
        UserNameInput.text = "Unknown";
        EmailInput.text = "Unknown";
        TotalMatchesText.text = "-";

        if (GS.Available)
        {
            new LogEventRequest().
            SetEventKey(Constants.GameSparks.PLAYER_DETAIL).
            SetEventAttribute("ID", playerId).
            Send((response) =>
            {
                if (!response.HasErrors)
                {
                    GSData playerData =
                        response.ScriptData.GetGSData("Player_Data");

                    // Missing keys come back as null and default to 0, or to false for IsOnline,
                    // instead of failing.
                    var experience = playerData.GetInt("Experience") ?? 0;
                    var totalMatches = playerData.GetInt("Matches") ?? 0;
                    var rank = playerData.GetInt("Rank") ?? 0;
                    var score = playerData.GetInt("Score") ?? 0;
                    var country = playerData.GetString("Country");
                    var isOnline = playerData.GetBoolean("IsOnline") ?? false;

                    ExperienceText.text = string.Format("{0:#,##0}", experience);
                    RankText.text = rank.ToString();
                    BestScoreText.text = string.Format("{0:#,##0}", score);
                    SetCountry(country);
                    LevelText.text = LevelCalculator(experience).ToString();
                    UserNameInput.text = playerData.GetString("UserName");
                    EmailInput.text = playerData.GetString("Email");
                    TotalMatchesText.text = string.Format("{0:#,##0}", totalMatches);
                    SetStatus(isOnline);
                }
                else
                {
                    //-----------------------------------
                    // Debug info GameSparks return JSON  
                    //-----------------------------------
                    Debug.LogError(response.JSONString);
                }
                // SlideIn is called after both branches, so the panel opens and the loading panel
                // stops even when the request returns errors.
                SlideIn();
            });
        }
        else
        {
            SlideIn();
        }
    }

    void SetStatus(bool isOnline)
    {
        if(isOnline)
        {
            OnlineStatus.color = OnlineColor;
            StatusText.text = "Online";
        }
        else
        {
            OnlineStatus.color = OfflineColor;
            StatusText.text = "Offline";
        }
    }

    void SetCountry(string code)
    {
        // A player with no country shows no flag and an unknown country.
        if (string.IsNullOrEmpty(code))
        {
            Flag.sprite = null;
            CountryText.text = "Unknown";
            return;
        }
        // The flag sprite is looked up by the lower-case code and the countries JSON is read with
        // the upper-case code; for example, "us" loads Flags/us and reads key US.
        string resource = "Flags/" + code.ToLower();
        Flag.sprite = Resources.Load<Sprite>(resource);
        // The countries asset is loaded and parsed again on every call.
        string jsonStr = Resources.Load<TextAsset>("countries").text;
        JSONObject countries = new JSONObject(jsonStr);
        // Trim removes the quotes that surround the JSON string value's text.
        CountryText.text = countries[code.ToUpper()].ToString().Trim('"');
    }

    int LevelCalculator(int userExp)
    {
        var totalExp = 0;
        var exp = 0;
        int level;
        for (level = 1; level <= Constants.MAX_LVL; level++)
        {
            // Each level adds floor(level + 300 * 2^(level/7)) to a running total, and the
            // threshold is a quarter of that total using integer division. Level 1 adds floor(1 +
            // 331.2) = 332, giving threshold 83; level 2 adds 367 for a total of 699, giving
            // threshold 174. So 0-83 experience is level 1 and 84-174 is level 2.
            totalExp += Mathf.FloorToInt(level + 300 * Mathf.Pow(2, level / 7f));
            exp = Mathf.FloorToInt(totalExp / 4);
            if (exp >= userExp)
            {
                return level;
            }
        }

        // Experience beyond the level-200 threshold is the top level.
        return Constants.MAX_LVL;
    }
    //-------------------------------
    // slide in the detail panel
    //-------------------------------
    private void SlideIn()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = true;
            animator.SetBool("IsClosed", false);
        }
        LoadingPanel.Stop();
    }

    //-------------------------------
    // slide out the detail panel
    //-------------------------------
    public void SlideOut()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = true;
            animator.SetBool("IsClosed", true);
        }
    }

#endregion
}
