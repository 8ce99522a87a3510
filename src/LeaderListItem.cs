using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Leaderboard row; highlight tints this row's own Image, so the row needs an Image component.
/// </summary>
public class LeaderListItem : MonoBehaviour
{
    public Text Rank;
    public Text PlayerName;
    public Text Score;
    public Image Flag;
    public Color highlightColor;
    public PlayerDetailController PlayerDetail;
    public string PlayerId;

    string countryCode;
    public void Highlight()
    {
        Image image = GetComponent<Image>();
        image.color = highlightColor;
    }

    public void SetFlag(string code)
    {
        this.countryCode = code;
        // A player with no country keeps the row's own flag image.
        if (string.IsNullOrEmpty(code)) return;
        // Flag sprites live under Resources/Flags with lower-case names, so "US" loads "Flags/us".
        string resource = "Flags/" + code.ToLower();
        Flag.sprite = Resources.Load<Sprite>(resource);
    }

    public void ShowDetail()
    {
        // Rows without a detail panel assigned ignore the click.
        if (PlayerDetail != null)
        {
            PlayerDetail.LoadData(PlayerId);
        }
    }

}
