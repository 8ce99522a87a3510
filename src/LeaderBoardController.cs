/*
 * Asks GameSparks for the top ten entries of a leaderboard, but only when a session is
 * authenticated, and shows them as a vertical list of ItemModel copies under ContentPanel. The
 * response callback hands the data to LoadItems, which places each row. GetListItem fills a row's
 * rank, name, score and flag, links the row to the detail panel and highlights the current user.
 * The loading panel is stopped in that callback on both success and error.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using UnityEngine.SceneManagement;

public class LeaderBoardController : MonoBehaviour {
	public LoadingController LoadingPanel;
	public RectTransform ContentPanel;
	public RectTransform ItemModel;
	public RectTransform DetailPanel;

	// Use this for initialization
	void Start () {
		// Without an authenticated session no request is sent and the loading panel is not shown.
		if (GS.Authenticated) {			
			LoadingPanel.Show ();
			new LeaderboardDataRequest ()
				.SetLeaderboardShortCode (Constants.GameSparks.LEADERBOARD_SHORTCODE)
				.SetEntryCount (10)
				.Send ((response) => {				
					if(!response.HasErrors)
					{
						LoadItems(response.Data);						
					}
					else
					{
						Debug.LogError(response.JSONString);
					}
					LoadingPanel.Stop ();
				});
		}		
	}

	void LoadItems(GSEnumerable<LeaderboardDataResponse._LeaderboardData> leaders){		
		// Rows start 30 below the top and step down by one row height each, so with a height of 50
		// the first three sit at -30, -80 and -130.
		float currentpos = -30f;
		float height = ItemModel.rect.height;
		int rank = 1;

		// Content height starts one row above the rows added, so ten rows of height 50 give a
		// content height of 550.
		float totalAdded = height;
		foreach(LeaderboardDataResponse._LeaderboardData leader in leaders)
		{
            // Null entries are skipped, so they take no place in the list.
            if (leader == null) continue;
            RectTransform item = GetListItem (rank, leader);
			item.parent = ContentPanel;
			item.localScale = new Vector3(1f,1f,1f);
			item.localPosition = new Vector3 (0, currentpos);
			item.offsetMin = new Vector2(-10f, currentpos);
			item.offsetMax = new Vector2(10f, currentpos);
			item.sizeDelta = new Vector2(-20f, height);

			currentpos -= height;
			totalAdded += height;
			rank++;
		}

		ContentPanel.sizeDelta = new Vector2 (0, totalAdded);
	}

	RectTransform GetListItem(int i, LeaderboardDataResponse._LeaderboardData leader)
	{
		RectTransform item = Instantiate (ItemModel);

		LeaderListItem itemScript = item.GetComponent<LeaderListItem> ();
		if (itemScript != null) {
            itemScript.PlayerId = leader.UserId;
            // Set detail
            PlayerDetailController detailScript = DetailPanel.GetComponent<PlayerDetailController>();
            if (detailScript != null)
            {
                itemScript.PlayerDetail = detailScript;
            }

            itemScript.Rank.text = leader.Rank.ToString() + " #"; 
			itemScript.PlayerName.text = leader.UserName;

			object score;
			// When an entry has no Score field, the score text stays as it is in the model.
			if (leader.JSONData.TryGetValue ("Score", out score)) {
                itemScript.Score.text = string.Format("{0:#,##0}", score);
			}

            // Set flag
            itemScript.SetFlag(leader.Country);

            // Set highlight
            if(leader.UserId == UserManager.instance.UserId) { 
                itemScript.Highlight();
            }
        }

        return item;
    }

    public void BackToMenu()
    {
        SceneManager.LoadScene("Home");
    }
}
