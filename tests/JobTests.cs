using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, run through the host's scenes and commands.</summary>
public class JobTests
{
    /// <summary>
    /// The closing brace is left off so each test can append its own fields and then "}".
    /// </summary>
    const string Bob = "{\"id\":\"b00000000000000000000002\",\"displayName\":\"Bob\",\"userName\":\"bob@example.com\",\"password\":\"x\"";

    [Fact]
    public void Start_with_a_kept_session_goes_home_refreshed_by_system_init()
    {
        using var p = new Play("[" + Ann + ",\"experience\":700,\"fb\":\"f1\"}]", version: "2.0").SignIn();
        // The server file is edited between runs to show the app refetches on start. This Replace
        // needs the saved spacing ("\"experience\": 700"); if the format differs it changes
        // nothing and the 900 assert fails.
        File.WriteAllText(p.Server, File.ReadAllText(p.Server).Replace("\"experience\": 700", "\"experience\": 900"));
        p.Restart().Do("wait 0.1");
        Assert.Contains("scene: Home", p.Output);
        Assert.Equal(900, UserManager.instance.Experience);
        Assert.True(UserManager.instance.HasFacebook);
        // With version 2.0 given to the host, a store page is expected to open; About shows 1.0
        // for the app.
        Assert.Matches(@"open: market://details\?id=[\w.]+\n", p.Output);
    }

    [Fact]
    public void Sign_in_stores_the_user_and_secret_and_opens_the_menu()
    {
        using var p = new Play().SignIn();
        Assert.Contains("scene: Menu", p.Output);
        Assert.Equal(Play.AnnId, UserManager.instance.UserId);
        Assert.Equal("pw", UserManager.instance.Secret);
        p.SignIn(password: "wrong");
        // Signing in again with a wrong password must show the failure text exactly as the app
        // emits it.
        Assert.StartsWith("\"Authenticatin failed.\"", p.Line("AuthController/MessageText"));
    }

    [Fact]
    public void Register_thanks_and_reports_a_taken_email()
    {
        using var p = new Play().Do("load Auth", "click AuthController.Registration",
            "type RegistrationController.UserName Cid", "type RegistrationController.Email cid@example.com",
            "type RegistrationController.Password pw", "type RegistrationController.RetypePassword pw",
            "click RegistrationController.Registration");
        Assert.StartsWith("\"Thank you for your registration.\"", p.Line("RegistrationPanel/MessageText"));
        Assert.Contains("\"userName\": \"cid@example.com\"", File.ReadAllText(p.Server));
        // The same inputs sent a second time hit the now-stored email.
        p.Do("click RegistrationController.Registration");
        Assert.StartsWith("\"cid@example.com is already registered.\"", p.Line("RegistrationPanel/MessageText"));
    }

    [Fact]
    public void Change_password_saves_the_new_secret()
    {
        using var p = new Play().SignIn().Do("wait 0.1", "click MenuController.ChangePassword",
            "type PasswordController.OldPassword pw", "type PasswordController.NewPassword new",
            "type PasswordController.RetypePassword new", "click PasswordController.Save");
        Assert.StartsWith("\"Your password has been changed.\"", p.Line("PasswordPanel/MessageText"));
        Assert.Contains("ShowPwdPanel=False", p.Line("PasswordPanel"));
        Assert.Equal("new", UserManager.instance.Secret);
        // The old password "pw" was replaced by "new" above, so it is rejected now.
        p.Do("type PasswordController.OldPassword pw", "type PasswordController.NewPassword b",
            "type PasswordController.RetypePassword b", "click PasswordController.Save");
        Assert.StartsWith("\"The oldPassword is wrong\"", p.Line("PasswordPanel/MessageText"));
    }

    [Fact]
    public void Sign_out_forgets_the_user()
    {
        using var p = new Play().SignIn().Do("click MenuController.Logout", "wait 0.1");
        Assert.EndsWith("scene: Auth\n", p.Output);
        Assert.False(PlayerPrefs.HasKey("USER_ID"));
        Assert.Equal("", UserManager.instance.Secret);
    }

    [Fact]
    public void Player_level_shows_level_and_experience_bar()
    {
        using var p = new Play("[" + Ann + ",\"experience\":100}]").SignIn().Do("wait 1");
        Assert.StartsWith("\"Level 2\"", p.Line("LevelPanel/Level"));
        // 100 experience shows level 2, and the bar's bounds are 83 and 174; the text shows 100
        // against the upper bound, 174.
        Assert.Equal("slider 100 of 83..174", p.Line("LevelPanel/Progress"));
        Assert.StartsWith("\"100/174\"", p.Line("LevelPanel/Experience"));
    }

    [Fact]
    public void Facebook_connect_logs_in_and_links_the_player()
    {
        using var p = new Play().SignIn().Do("wait 0.1", "click MenuController.Facebook");
        Assert.StartsWith("\"Connected to facebook.\"", p.Line("MenuController/MessageText"));
        Assert.StartsWith("\"Invite Friends\"", p.Line("FacebookButton/Text"));
        Assert.Contains("\"fb\": \"100000000000001\"", File.ReadAllText(p.Server));
    }

    [Fact]
    public void Invite_friends_when_logged_in()
    {
        // The first click connects; the second, once connected, invites.
        using var p = new Play().SignIn().Do("wait 0.1", "click MenuController.Facebook", "click MenuController.Facebook");
        Assert.StartsWith("\"Thank you for your invitation.\"", p.Line("MenuController/MessageText"));
    }

    [Fact]
    public void Messages_show_icon_subject_sender_and_read_colour()
    {
        using var p = new Play("[" + Ann + ",\"messages\":[{\"id\":\"m1\",\"class\":\".NewHighScoreMessage\"},"
            + "{\"id\":\"m2\",\"class\":\".GlobalRankChangedMessage\",\"notification\":false}]}]").Do("load Messages");
        // Before sign-in, loading Messages shows no loading panel.
        Assert.Null(GameObject.Find("LoadingPanel"));
        p.SignIn().Do("load Messages");
        // The rows come out in reverse of the stored order. The message with "notification": false
        // gets the dimmed 0.5 colour, the other full 1.0.
        Assert.Equal(new[] { "\"Global Rank Changed\"", "\"New HighScore\"" }, Text(p.Lines("MessageItemController(Clone)/SubjectText")));
        Assert.Equal(new[] { "\"System\"", "\"System\"" }, Text(p.Lines("MessageItemController(Clone)/FromText")));
        string[] icons = p.Lines("MessageItemController(Clone)/Icon");
        Assert.StartsWith("image Achievement", icons[0]);
        Assert.StartsWith("image Star", icons[1]);
        string[] rows = p.Lines("ContentPanel/MessageItemController(Clone)");
        Assert.Contains("RGBA(0.500", rows[0]);
        Assert.Contains("RGBA(1.000", rows[1]);
    }

    [Fact]
    public void Leaderboard_shows_the_top_ten_with_flags_and_own_row_highlighted()
    {
        // Ann has no country ("null"), so her flag is "none" and, in the detail test, her country
        // is "Unknown".
        using var p = new Play("[" + Ann + ",\"bestScore\":5000}," + Bob + ",\"bestScore\":12000,\"country\":\"DE\"}]", country: "null")
            .SignIn().Do("click MenuController.BackToMenu", "wait 0.1");
        Assert.Equal(new[] { "\"1 #\"", "\"2 #\"" }, Text(p.Lines("LeaderListItem(Clone)/Rank")));
        Assert.Equal(new[] { "\"Bob\"", "\"Ann\"" }, Text(p.Lines("LeaderListItem(Clone)/PlayerName")));
        Assert.Equal(new[] { "\"12,000\"", "\"5,000\"" }, Text(p.Lines("LeaderListItem(Clone)/Score")));
        Assert.StartsWith("image de", p.Lines("LeaderListItem(Clone)/Flag")[0]);
        Assert.StartsWith("image none", p.Lines("LeaderListItem(Clone)/Flag")[1]);
        string[] rows = p.Lines("ContentPanel/LeaderListItem(Clone)");
        // Bob's row is white; Ann, the signed-in player, gets the highlight colour.
        Assert.Contains("RGBA(1.000, 1.000, 1.000", rows[0]);
        Assert.Contains("RGBA(1.000, 0.800, 0.000", rows[1]);
    }

    [Fact]
    public void Ranking_shows_the_entries_around_the_player()
    {
        string players = Ann + ",\"bestScore\":5500}";
        // Ids are the 23-character prefix plus one hex digit, so 10 and 11 become "a" and "b" and
        // all stay 24 long.
        for (int i = 1; i <= 11; i++)
            players += ",{\"id\":\"c0000000000000000000000" + i.ToString("x") + "\",\"displayName\":\"P" + i + "\",\"bestScore\":" + i * 1000 + "}";
        using var p = new Play("[" + players + "]").SignIn().Do("load Ranking");
        // Scores 11000 down to 1000 plus Ann's 5500 put Ann at rank 7 of 12. The list shows ranks
        // 3 to 11, four on each side of her.
        Assert.Equal(new[] { "\"3 #\"", "\"4 #\"", "\"5 #\"", "\"6 #\"", "\"7 #\"", "\"8 #\"", "\"9 #\"", "\"10 #\"", "\"11 #\"" },
            Text(p.Lines("LeaderListItem(Clone)/Rank")));
        // Index 4 of the list starting at rank 3 is rank 7.
        Assert.StartsWith("\"Ann\"", p.Lines("LeaderListItem(Clone)/PlayerName")[4]);
    }

    [Fact]
    public void Player_detail_is_filled_from_player_by_id()
    {
        using var p = new Play("[" + Ann + ",\"bestScore\":5000}," + Bob + ",\"bestScore\":12000,\"country\":\"DE\",\"experience\":700,\"online\":true,\"matches\":3}]", country: "null")
            .SignIn().Do("click MenuController.BackToMenu", "wait 0.1", "click LeaderListItem.ShowDetail 1");
        Assert.Equal("input \"Bob\"", p.Line("DetailPanel/UserNameInput"));
        Assert.Equal("input \"b0000-xxxxx\"", p.Line("DetailPanel/PlayerIDInput"));
        Assert.StartsWith("\"7\"", p.Line("DetailPanel/LevelText"));
        // Bob's 12000 beats Ann's 5000, so he ranks first and sits at index 1.
        Assert.StartsWith("\"1\"", p.Line("DetailPanel/RankText"));
        Assert.StartsWith("\"Germany\"", p.Line("DetailPanel/CountryText"));
        Assert.StartsWith("image de", p.Line("DetailPanel/Flag"));
        Assert.StartsWith("\"Online\"", p.Line("DetailPanel/StatusText"));
        Assert.Contains("IsClosed=False", p.Line("DetailPanel"));
        p.Do("click LeaderListItem.ShowDetail 2");
        Assert.StartsWith("\"Unknown\"", p.Line("DetailPanel/CountryText"));
        Assert.Equal("input \"Ann\"", p.Line("DetailPanel/UserNameInput"));
    }

    [Fact]
    public void Score_list_shows_two_played_games_best_first()
    {
        using var p = new Play().SignIn().Do("click MenuController.BackToMenu", "wait 0.1", "click MainMenuController.Restart", "wait 40");
        p.Do("click MainMenuController.Restart", "wait 0.1");
        p.Spawn(0, 0, 1);
        p.Do("key Space", "wait 40", "load ScoreBoard");
        // The first game had nothing spawned and scored 0; the second hit one spawn for 500. Best
        // is listed first.
        Assert.Equal(new[] { "\"500\"", "\"0\"" }, Text(p.Lines("ScoreListItemController(Clone)/Score")));
        Assert.Contains("RGBA(1.000, 0.800", p.Lines("StarPanel/Star1")[0]);
        Assert.Contains("RGBA(1.000, 1.000", p.Lines("StarPanel/Star2")[0]);
    }

    [Fact]
    public void Friend_list_shows_level_and_online_status()
    {
        using var p = new Play("[" + Ann + ",\"friends\":[\"c1000\",\"c2000\",\"c3000\"]},"
            + "{\"id\":\"c1000\",\"displayName\":\"Dee\",\"experience\":100},{\"id\":\"c2000\",\"displayName\":\"Eve\",\"experience\":700,\"online\":true},"
            + "{\"id\":\"c3000\",\"displayName\":\"Fay\",\"experience\":1000000000}]")
            .SignIn().Do("click MenuController.FriendList", "wait 0.1");
        Assert.Equal(new[] { "\"Dee\"", "\"Eve\"", "\"Fay\"" }, Text(p.Lines("FriendListItemController(Clone)/Name")));
        // A billion experience shows level 200, as the detail panel below also shows.
        Assert.Equal(new[] { "\"2\"", "\"7\"", "\"200\"" }, Text(p.Lines("FriendListItemController(Clone)/Level")));
        Assert.Equal(new[] { "\"100\"", "\"700\"", "\"1,000,000,000\"" }, Text(p.Lines("FriendListItemController(Clone)/Experiences")));
        string[] status = p.Lines("FriendListItemController(Clone)/Status");
        Assert.Contains("RGBA(1.000", status[0]);
        Assert.Contains("RGBA(0.200, 0.800", status[1]);
        p.Do("click FriendListItemController.ShowDetail 2");
        Assert.Equal("input \"Eve\"", p.Line("DetailPanel/UserNameInput"));
        p.Do("click FriendListItemController.ShowDetail 3");
        Assert.StartsWith("\"200\"", p.Line("DetailPanel/LevelText"));
    }

    [Fact]
    public void Play_a_level_shoot_bomb_and_lose_lives()
    {
        using var p = new Play().Do("load Home", "click MainMenuController.Restart", "wait 0.1");
        p.Spawn(0, 0, 1);
        p.Do("key Space", "wait 0.5");
        p.Spawn(1, -5.5f, 0.3f);
        p.Do("key A", "wait 0.5", "key F", "wait 0.1");
        Assert.StartsWith("\"1,500\"", p.Line("MainController/PointDisplay"));
        Assert.StartsWith("\"5\"", p.Line("MainController/BombCount"));
        Assert.StartsWith("\"2\"", p.Line("MainController/FlareCount"));
        Assert.Equal(2, Globalizer.CurrentMatch.Destroyed.Count);
        p.Do("wait 9");
        Assert.True(Globalizer.Life < 10);
        // Lives start at 10, and each lost life must match one skipped item.
        Assert.Equal(10 - Globalizer.Life, Globalizer.CurrentMatch.Skipped.Count);
    }

    [Fact]
    public void Level_up_past_the_goal_then_next_level()
    {
        using var p = new Play().Do("load Home", "click MainMenuController.Restart", "wait 0.1");
        // One point past the goal of 8000 triggers the level-up scene.
        Globalizer.Point = 8001;
        p.Do("wait 0.1", "click LevelUpController.NextLevel", "wait 0.1");
        Assert.Contains("scene: LevelUp\nscene: Level-2", p.Output);
        // The new level's goal bar runs from the old goal, 8000, to 32000, and keeps the 8001
        // points.
        Assert.Equal("slider 8001 of 8000..32000", p.Line("MainController/GoalSlider"));
    }

    [Fact]
    public void Pause_resume_background_and_leave()
    {
        using var p = new Play().Do("load Home", "click MainMenuController.Restart", "click MainMenuController.Pause");
        Assert.Contains("ShowMenu=True", p.Line("MainMenuController"));
        Assert.Contains("hidden", p.Line("MainMenuController/PauseButton"));
        p.Do("click MainMenuController.Resume", "wait 1");
        // Resuming starts a countdown, so the game stays paused one second in.
        Assert.True(Globalizer.IsPause);
        p.Do("click ResumeController.ReduceCount");
        // Reducing the count leaves 2. After 2.1 seconds the countdown has ended and the game runs
        // again.
        Assert.StartsWith("\"2\"", p.Line("Counter(Clone)"));
        p.Do("wait 2.1");
        Assert.False(Globalizer.IsPause);
        p.Do("background");
        // Going to the background pauses a running game.
        Assert.True(Globalizer.IsPause);
        p.Do("click MainMenuController.BackToMenu", "click MainMenuController.Exit");
        Assert.EndsWith("scene: Home\nquit\n", p.Output);
    }

    [Fact]
    public void Game_over_saves_the_match_adds_experience_and_sends_it()
    {
        using var p = new Play().SignIn().Do("click MenuController.BackToMenu", "wait 0.1", "click MainMenuController.Restart", "wait 0.1");
        p.Spawn(0, 0, 1);
        p.Do("key Space", "wait 0.5");
        p.Spawn(1, -5.5f, 0.3f);
        p.Do("key A", "wait 40");
        Assert.StartsWith("\"1,500\"", p.Line("GameOverController/ScoreText"));
        Assert.Equal(1500, Assert.Single(Globalizer.GetMatches()).Score);
        Assert.Equal(1, UserManager.instance.Experience);
        string server = File.ReadAllText(p.Server);
        Assert.Contains("\"matches\": 1", server);
        Assert.Contains("\"bestScore\": 1500", server);
        Assert.Contains(".NewHighScoreMessage", server);
    }

    [Fact]
    public void About_shows_the_version()
    {
        using var p = new Play().Do("load Home", "wait 0.1");
        Assert.StartsWith("\"1.0\"", p.Line("AboutController/VersionText"));
    }

    /// <summary>
    /// Like Bob, left open for extra fields and a closing "}".
    /// </summary>
    const string Ann = Play.Ann;

    /// <summary>The texts alone, without their colours.</summary>
    static string[] Text(string[] lines)
    {
        // Keeps everything up to and including the last quote followed by a space: "\"Bob\"
        // RGBA(...)" gives "\"Bob\"". A line without that pair gives "", since -1 + 1 is 0.
        return System.Array.ConvertAll(lines, x => x.Substring(0, x.LastIndexOf("\" ") + 1));
    }
}
