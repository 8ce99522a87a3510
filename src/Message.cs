/*
 * Serializable mail item holding a type, sender, subject, body, raw JSON data and a read flag.
 * Icon maps the type to one of the sprite names in Constants.Icons.
 */
using System;

[Serializable]
public class Message
{
    public Message()
    {
    }

    public MailType Type { get; set; }
    public string MessageId { get; set; }
    public string From { get; set; }
    public string Subject { get; set; }
    public string Body { get; set; }
    public JSONObject RawData { get; set; }
    public bool IsRead { get; set; }

    public string Icon
    {
        get
        {
            // General and any unlisted type fall back to Mail, and no type maps to Heart.
            switch (Type)
            {
                case MailType.HighScore:
                    return Constants.Icons.STAR;

                case MailType.FriendRequest:
                    return Constants.Icons.FRIENDS;

                case MailType.RankChanged:
                    return Constants.Icons.ACHIEVEMENT;

                case MailType.General:
                default:
                    return Constants.Icons.MAIL;
            }
        }
    }
}
