/*
 * Fetches up to ten GameSparks messages for an authenticated player, turns each JSON entry into a
 * Message and lists them as ItemModel copies under ContentPanel. The callback parses the raw
 * response JSON itself, converts each messageList entry through ConvertToMessage and passes the
 * list to LoadItems. LoadItems positions the rows, while GetListItem fills in the icon, subject,
 * sender and read state. The loading panel stops after the callback, whether or not the request
 * failed.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MessageController : MonoBehaviour {
	public LoadingController LoadingPanel;
	public RectTransform ContentPanel;
	public RectTransform ItemModel;
	public RectTransform DetailPanel;

	// Use this for initialization
	void Start () {
		if (GS.Authenticated) {
			LoadingPanel.Show ();
			new ListMessageRequest ()
				.SetEntryCount (10)
				.Send ((response) => {				
				if(!response.HasErrors)
				{															
					// The response is parsed again from its JSON string so that messageList can be
					// walked as a JSONObject.
					JSONObject json = new JSONObject(response.JSONString,
					                                 -2, 
					                                 false, 
					                                 false);

					if(json.HasField("messageList"))
					{
						List<Message> messages = new List<Message>();						
						JSONObject messageData = json.GetField("messageList");						
						// If messageList is not an array, LoadItems still runs with an empty list
						// and only sizes the content panel, to one row's height.
						if(messageData.IsArray)
						{
							for(int i=0;i<messageData.Count;i++)
							{
								JSONObject message = messageData[i];								
								Message mail = ConvertToMessage(message);
								messages.Add(mail);
							}							
						}

						LoadItems(messages);
					}					
				}
				else
				{
					Debug.LogError(response.Errors.ToString());
				}
				LoadingPanel.Stop ();
			});
		}		
	}

	Message ConvertToMessage(JSONObject data)
	{
		Message message = new Message ();
		try {
			message.RawData = data;
			// ToString keeps the quotes around string values, so they are trimmed before use.
			message.MessageId = data ["messageId"].ToString ().Trim (new char[]{ '"' });
			// Defaults are sender System and type General; only the branches below change them.
			message.From = "System";
			message.Type = MailType.General;
			// A message counts as read when its notification flag is false.
			message.IsRead = !(bool)data ["notification"];
			string messageType = data ["@class"].ToString ().Trim (new char[]{ '"' });
			// Challenge messages take their sender and subject from who and message when these are
			// present, and they become friend requests when the challenge tags equal Friend.
			// High-score and rank messages get fixed subjects.
			if (messageType == ".ChallengeIssuedMessage") {
				if (data.HasField ("who")) {
					message.From = data ["who"].ToString ().Trim (new char[]{ '"' });
				}				
				if (data.HasField ("message")) {
					message.Subject = data ["message"].ToString ().Trim (new char[]{ '"' });
				}

				JSONObject challenge = data ["challenge"];
				if (challenge ["tags"].ToString ().Trim (new char[]{ '"' }) == "Friend") {
					message.Type = MailType.FriendRequest;
				}
			} else if (messageType == ".NewHighScoreMessage") {
				message.Subject = "New HighScore";
				message.Type = MailType.HighScore;
			} else if (messageType == ".GlobalRankChangedMessage" || messageType == ".SocialRankChangedMessage") {
				message.Subject = "Global Rank Changed";
				message.Type = MailType.RankChanged;
			}
		} catch (UnityException e) {
			message.Subject = "System generated message.";
			message.Body = e.Message;
		}
		return message;

	}

	void LoadItems(List<Message> messages){		
		float currentpos = -30f;
		float height = ItemModel.rect.height;
		int rank = 1;

		float totalAdded = height;
		foreach(Message message in messages)
		{			
			RectTransform item = GetListItem (rank, message);
			item.parent = ContentPanel;
			item.localScale = new Vector3(1f,1f,1f);
			item.localPosition = new Vector3 (0, currentpos);
			item.offsetMin = new Vector2(-10f, currentpos);
			item.offsetMax = new Vector2(10f, currentpos);
			item.sizeDelta = new Vector2(-20f, ItemModel.rect.height);

			currentpos -= height;
			totalAdded += height;
			rank++;
		}

		ContentPanel.sizeDelta = new Vector2 (0, totalAdded);
	}

	RectTransform GetListItem(int i, Message message)
	{
		RectTransform item = Instantiate (ItemModel);

		MessageItemController itemScript = item.GetComponent<MessageItemController> ();
		if (itemScript != null) {
			itemScript.setIcon(message.Icon);
			itemScript.SubjectText.text = message.Subject;
			itemScript.FromText.text = message.From;
			itemScript.IsRead = message.IsRead;
		}		

		return item;
	}

	public void BackToMenu()
	{
		SceneManager.LoadScene("Menu");
	}
}
