/*
 * Keeps one UserManager alive across scenes and stores the signed-in user's id, email, name and
 * experience in PlayerPrefs. The secret passed to SaveToken is encrypted with DESEncryption using
 * the user id. It is stored under an MD5 hash of a fixed prefix plus that id. Secret and Logout
 * find that entry from the stored UserId, so SaveUser must have stored the id first. NewMessages,
 * HasFacebook and IsAuth live only in memory.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class UserManager : MonoBehaviour 
{
	const string ID = "USER_ID";
	const string NAME = "USER_NAME";
	const string EMAIL = "USER_EMAIL";
	const string KEY = "USER_SECRET";
	const string EXP = "USER_EXP";

	public static UserManager instance = null;

	void Awake()
	{
		// A second copy loaded with a later scene destroys itself, leaving the first one as
		// instance.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Returns the hash as 32 uppercase hex characters.
	/// </summary>
	private string GenerateMD5(string text)
	{
		var md5 = System.Security.Cryptography.MD5.Create ();
		var inputBytes = System.Text.Encoding.UTF8.GetBytes (text);
		var hash = md5.ComputeHash (inputBytes);

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("X2"));
		}
		return sb.ToString();
	}

	public void SaveToken(string secretKey, string userId)
	{
		DESEncryption des = new DESEncryption ();

		IsAuth = true;
		// Each user id gets its own PlayerPrefs entry.
		string key = GenerateMD5 (KEY + userId);
		string value = des.Encrypt (secretKey, userId);

		PlayerPrefs.SetString (key, value);
		PlayerPrefs.Save ();
	}
	public string Secret
	{
		get 
		{
			string key = GenerateMD5 (KEY + UserId);
			if (PlayerPrefs.HasKey (key)) 
			{
				DESEncryption des = new DESEncryption ();

				string value = PlayerPrefs.GetString (key);
				string secretKey;
				// Returns whatever TryDecrypt writes to secretKey, whether or not it reports
				// success.
				des.TryDecrypt (value, UserId, out secretKey);

				return secretKey;
			} 
			return string.Empty;
		}
	}

	public void SaveUser(string userId, string email, string userName)
	{
		PlayerPrefs.SetString (ID, userId);
		PlayerPrefs.SetString (EMAIL, email);
		PlayerPrefs.SetString (NAME, userName);
		PlayerPrefs.Save ();
	}

	public void Logout()
	{
		IsAuth = false;
		// The key is built before ID is deleted, since it depends on UserId.
		string key = GenerateMD5 (KEY + UserId);
		if (PlayerPrefs.HasKey (key)) 
		{
			PlayerPrefs.DeleteKey (key);
		} 
		PlayerPrefs.DeleteKey (ID);
		PlayerPrefs.DeleteKey (NAME);
		PlayerPrefs.DeleteKey (EMAIL);
		PlayerPrefs.Save ();
	}

	public void AddExp(int exp)
	{
		// Adds to the stored value, so the change persists right away.
		PlayerPrefs.SetInt (EXP, Experience + exp);
		PlayerPrefs.Save ();
	}

	public string FriendTeam
	{
		// With no stored id, this is just "_friends".
		get{ return UserId + "_friends"; }
	}

	public int NewMessages { get; set; }
	public bool HasFacebook { get; set; }
	public bool IsAuth { get; set; }
	public int Experience
	{
		get { return PlayerPrefs.GetInt (EXP, 0); }
		set { PlayerPrefs.SetInt (EXP, value); PlayerPrefs.Save (); }
	}
	public string Email
	{
		get { return PlayerPrefs.GetString (EMAIL, string.Empty); }
	}
	public string UserId
	{
		get { return PlayerPrefs.GetString (ID, string.Empty); }
	}
	public string UserName
	{
		get { return PlayerPrefs.GetString (NAME, string.Empty); }
	}
}
