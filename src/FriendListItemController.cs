/*
 * Friend list row: HighLight tints the row's own Image with MarkColor, and ShowDetail passes
 * PlayerId to the linked detail panel's LoadData, doing nothing when no panel is linked.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendListItemController : MonoBehaviour
{
    public Text No;
    public Text Name;
    public Text Experiences;
    public Text Level;
    public Image Status;
    public Color Online;
    public Color MarkColor;
    public string PlayerId;
    public PlayerDetailController PlayerDetail;

    public void HighLight()
    {
        var image = GetComponent<Image>();
        image.color = MarkColor;
    }

    public void ShowDetail()
    {
        if (PlayerDetail != null)
        {
            PlayerDetail.LoadData(PlayerId);
        }
    }
}
