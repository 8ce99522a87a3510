using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the local match history list, best score first.
/// </summary>
public class ScoreListController : MonoBehaviour {

    //Player score
    private List<Match> _matches;
    //The item object
    public RectTransform ItemModel;

    //The content panel object
    public RectTransform ContentPanel;

    void Awake()
    {
        //Get score item from local storge
        _matches = Globalizer.GetMatches().OrderByDescending(x => x.Score).ToList();
    }

    // Use this for initialization
    void Start () {
		// First row sits 30 units below the panel top.
		float pos = -30;
		float height = ItemModel.rect.height;
        int rank = 1;
        // Starts at one row height, so the content is one row taller than the rows themselves;
        // with no matches it stays at one row.
        float contentPanelHeight = height;

        // Loop all match history
        foreach (var match in _matches)
        {
            RectTransform item = GetListItem(rank,match);

            //Set transform
            item.parent = ContentPanel;
            item.localScale = new Vector3(1, 1, 1);
            item.localPosition = new Vector3(0, pos, 0);
            // Offsets pull the row in by 10 units on each side, matching the -20 width in
            // sizeDelta.
            item.offsetMin = new Vector2(-10.0f, pos);
            item.offsetMax = new Vector2(10.0f, pos);
			item.sizeDelta = new Vector2 (-20.0f, height);
            // Rows stack downward one item height apart.
            pos -= height;
            contentPanelHeight += height;
            rank++;
        }

        //Set content panel size
        ContentPanel.sizeDelta = new Vector2(0,contentPanelHeight);
    }

    /// <summary>
    /// Gets the list item.
    /// </summary>
    /// <returns>The list item.</returns>
    /// <param name="i">The index.</param>
    /// <param name="match">Match.</param>
    RectTransform GetListItem(int i, Match match)
    {
        // Each row is a copy of ItemModel; a model without ScoreListItemController yields an empty
        // row.
        var item = Instantiate(ItemModel);
        var scoreListItemController = item.GetComponent<ScoreListItemController>();
        if (scoreListItemController != null)
        {
            scoreListItemController.No.text = i.ToString() + ".";
            // Date text like "2020 Jan 05" uses the current culture's month names.
            scoreListItemController.MatchDate.text = match.StartMatch.ToString("yyyy MMM dd");
            scoreListItemController.MatchTime.text = string.Format("{0:HH:mm}-{1:HH:mm}", match.StartMatch, match.EndMatch);
            scoreListItemController.Score.text = string.Format("{0:#,##0}", match.Score);
            scoreListItemController.FillStar(match.Level);
        }
        return item;

    }

    public void Back()
    {
        SceneManager.LoadScene("Menu");
    }
}
