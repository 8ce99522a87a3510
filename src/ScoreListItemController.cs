/*
 * Score list row whose FillStar colours the first count stars of StarPanel, taking the stars in
 * order of their object names rather than their hierarchy order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScoreListItemController : MonoBehaviour
{
    public Text No;
    public Text MatchDate;
    public Text MatchTime;
    public Text Score;

    [Header("Star Management")]
    public RectTransform StarPanel;

    public Color StarColor;

    private List<Transform> loadStars()
    {
        List<Transform> stars = new List<Transform>();
        for (int i = 0; i < StarPanel.childCount; i++)
        {
            stars.Add(StarPanel.GetChild(i));
        }
        return stars.OrderBy(x => x.name).ToList();
    }

    public void FillStar(int count)
    {
        var stars = loadStars();
        foreach (var star in stars)
        {
            // A count above the number of stars colours every star, zero or a negative count
            // colours none, and stars that are already coloured are never reset.
            if (count <= 0) break;

            var image = star.GetComponent<Image>();
            if (image != null)
            {
                image.color = StarColor;
            }
            count--;
        }
    }
}
