/*
 * When GameSparks reports the player as authenticated, it sends the FRIEND_LIST event and reads
 * the reply's Friends list into Friend objects. It then clones ItemModel once per friend into
 * ContentPanel, stacking the clones top to bottom. Each row's FriendListItemController gets filled
 * in and is pointed at the PlayerDetailController on DetailPanel. LoadingPanel shows from the send
 * until the reply is handled, whether or not the reply has errors.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fetches the player's friends (FRIENDS_LIST) and lays them out as rows under ContentPanel, one
/// per friend.
/// </summary>
public class FriendListController : MonoBehaviour {
	public LoadingController LoadingPanel;
	public RectTransform ContentPanel;
	public RectTransform ItemModel;
	public RectTransform DetailPanel;

	void Start () {
		// Without an authenticated session nothing is requested, the loading panel never shows and
		// the list stays empty.
		if (GS.Authenticated) {
			LoadingPanel.Show ();
			new LogEventRequest ()
				.SetEventKey (Constants.GameSparks.FRIEND_LIST)
				.Send ((response) => {
					if(!response.HasErrors)
					{
						List<Friend> friends = new List<Friend>();
						foreach(GSData data in response.ScriptData.GetGSDataList ("Friends"))
						{
							// A missing IsOnline reads as false and a missing Experience as 0, so
							// a partial entry still gives a row.
							friends.Add (new Friend {
								PlayerId = data.GetString ("PlayerId"),
								DisplayName = data.GetString ("DisplayName"),
								IsOnline = data.GetBoolean ("IsOnline") ?? false,
								Experience = data.GetInt ("Experience") ?? 0
							});
						}
						LoadItems(friends);
					}
					else
					{
						Debug.LogError(response.JSONString);
					}
					LoadingPanel.Stop ();
				});
		}
	}

	/// <summary>
	/// Same stacking as LeaderBoardController.LoadItems.
	/// </summary>
	void LoadItems(List<Friend> friends){
		// Rows start 30 below the top and each one steps down by the model's height: 50-high rows
		// sit at -30, -80 and -130.
		float currentpos = -30f;
		float height = ItemModel.rect.height;
		int rank = 1;

		// Content height is one row more than the rows added: 3 friends of 50 give 200, and an
		// empty list still gives 50.
		float totalAdded = height;
		foreach(Friend friend in friends)
		{
			RectTransform item = GetListItem (rank, friend);
			item.parent = ContentPanel;
			item.localScale = new Vector3(1f,1f,1f);
			item.localPosition = new Vector3 (0, currentpos);
			item.offsetMin = new Vector2(-10f, currentpos);
			item.offsetMax = new Vector2(10f, currentpos);
			// A width delta of -20 makes each row 10 narrower than the content panel on each side.
			item.sizeDelta = new Vector2(-20f, height);

			currentpos -= height;
			totalAdded += height;
			rank++;
		}

		ContentPanel.sizeDelta = new Vector2 (0, totalAdded);
	}

	RectTransform GetListItem(int i, Friend friend)
	{
		RectTransform item = Instantiate (ItemModel);

		FriendListItemController itemScript = item.GetComponent<FriendListItemController> ();
		if (itemScript != null) {
			itemScript.PlayerId = friend.PlayerId;
			itemScript.PlayerDetail = DetailPanel.GetComponent<PlayerDetailController> ();
			// Numbering starts at 1 and follows the server's order, e.g. "1.", "2.".
			itemScript.No.text = i.ToString () + ".";
			itemScript.Name.text = friend.DisplayName;
			// The format groups thousands with no decimals, e.g. 12345 gives "12,345".
			itemScript.Experiences.text = string.Format ("{0:#,##0}", friend.Experience);
			itemScript.Level.text = friend.Level.ToString ();
			// Offline friends keep whatever Status color the row model has.
			if (friend.IsOnline) {
				itemScript.Status.color = itemScript.Online;
			}
		}

		return item;
	}

	public void BackToMenu()
	{
		SceneManager.LoadScene("Menu");
	}
}
