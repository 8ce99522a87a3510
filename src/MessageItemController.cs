/*
 * Mail list row: setting IsRead to true tints the row with Readed, while false leaves the colour
 * unchanged. setIcon picks the first sprite under Resources/Icons whose name matches, and keeps
 * the current icon when none does.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageItemController : MonoBehaviour
{
    public Image Icon;
    public Text SubjectText;
    public Text FromText;
    public Color Readed;
 
    public bool IsRead
    {
        set
        {
            if (value)
            {
                var image = GetComponent<Image>();
                image.color = Readed;
            }
        }
    }

    public void setIcon(string icon)
    {
        var icons = Resources.LoadAll<Sprite>("Icons");
        foreach (var item in icons)
        {
            if (item.name == icon)
            {
                Icon.sprite = item;
                break;
            }
        }
    }

}
