/*
 * Shows the entries around the current player on a GameSparks leaderboard. Start asks for nine
 * entries when authenticated, LoadItems stacks them as ItemModel copies under ContentPanel, and
 * GetListItem fills each row with rank, name, score and flag, links it to the detail panel and
 * highlights the player's own row. The loading panel stops in the response callback on both
 * success and error.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using UnityEngine.SceneManagement;

public class RankingController : MonoBehaviour {
	public LoadingController LoadingPanel;
	public RectTransform ContentPanel;
	public RectTransform ItemModel;
	public RectTransform DetailPanel;

	// Use this for initialization
	void Start () {
		// Without authentication no request is sent and the loading panel is not shown.
		if (GS.Authenticated) {			
			LoadingPanel.Show ();
			new AroundMeLeaderboardRequest ()
				.SetLeaderboardShortCode (Constants.GameSparks.LEADERBOARD_SHORTCODE)
				.SetEntryCount (9)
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

	void LoadItems(GSEnumerable<AroundMeLeaderboardResponse._LeaderboardData> leaders){		
		// Rows step down from -30 by one ItemModel height, so a height of 40 places three rows at
		// -30, -70 and -110.
		float currentpos = -30f;
		float height = ItemModel.rect.height;
		int rank = 1;

		// Because of the extra starting row, nine rows of height 40 give a content height of 400.
		float totalAdded = height;
		foreach(AroundMeLeaderboardResponse._LeaderboardData leader in leaders)
		{
			// Null entries are skipped and do not advance the rank count.
			if (leader == null)
				continue;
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

	RectTransform GetListItem(int i, AroundMeLeaderboardResponse._LeaderboardData leader)
	{
		RectTransform item = Instantiate (ItemModel);

		LeaderListItem itemScript = item.GetComponent<LeaderListItem> ();
		if (itemScript != null) {			
			// Set detail
			itemScript.PlayerId = leader.UserId;
            PlayerDetailController detailScript = DetailPanel.GetComponent<PlayerDetailController>();
			if (detailScript != null) {
				itemScript.PlayerDetail = detailScript;
			}

			// The rank shown is the server's Rank, not the row's position in this list.
			itemScript.Rank.text = leader.Rank.ToString() + " #"; 
			itemScript.PlayerName.text = leader.UserName;

			object score;
			if (leader.JSONData.TryGetValue ("Score", out score)) {
                itemScript.Score.text = string.Format("{0:#,##0}", score);
			}

            // Set flag
			itemScript.SetFlag(leader.Country);

			// Set highlight
			if(leader.UserId == UserManager.instance.UserId){ 
				itemScript.Highlight();
			}
		}		

		return item;
	}

	public void BackToMenu()
	{
        SceneManager.LoadScene("Menu");
    }
}
