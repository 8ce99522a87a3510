/*
 * Holds fixed strings and numbers in nested groups: GameSparks request short codes, Facebook share
 * text and links, icon sprite names, a match data file path, a scene count and level bounds.
 */
using UnityEngine;

public class Constants {

    public class GameSparks
    {
        public const string INIT_SHORTCODE = "SYSTEM_INIT";
        public const string LEADERBOARD_SHORTCODE = "SCORE_LEADERBOARD";
        public const string PLAYER_DETAIL = "PLAYER_BY_ID";
        public const string FRIEND_LIST = "FRIENDS_LIST";
        public const string FRIEND_REQUEST = "FRIEND_REQUEST";
        public const string FRIEND_REQUEST_ACCEPT = "FRIEND_REQUEST_ACCEPT";
        public const string FRIEND_REQUEST_DECLINE = "FRIEND_REQUEST_DECLINE";
        public const string FRIEND_REMOVE = "FRIEND_REMOVE";
    }

    public class Facebook
    {
        public const string URI = "https://social.example/game-page/";
        public const string TITLE = "Airship Bomber";
        /// <summary>
        /// The {0:#,##0} placeholder formats the score with thousands separators and no decimals,
        /// so 1234567 appears as 1,234,567.
        /// </summary>
        public const string DESC_TEMPLATE = "Are you ready to be a Zeppelin Warrior? If you want, try to challange my best score {0:#,##0}.";
        public const string AppLink = "https://fb.me/YOUR_APP_LINK_ID";
        public const string ImageLink = "https://cdn.example/share-image.png";
    }

    /// <summary>
    /// Sprite names under Resources/Icons, as Message.Icon returns them.
    /// </summary>
    public class Icons
    {
        public const string ACHIEVEMENT = "Achievement";
        public const string FRIENDS = "Friends";
        public const string HEART = "Heart";
        public const string MAIL = "Mail";
        public const string STAR = "Star";
    }

    public const string MATCH_DATA = "/matches.dat";
    public const int MAX_SCENE = 3;
    /// <summary>
    /// These bound the level loop in Friend's calculator. It starts at MIN_LVL - 1 and returns
    /// MAX_LVL once experience exceeds every threshold.
    /// </summary>
    public const int MAX_LVL = 200;
    public const int MIN_LVL = 2;
}
