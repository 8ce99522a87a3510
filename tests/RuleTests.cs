/*
 * Exercises the game's rules through two paths: pure model objects (Friend, Match, Message,
 * DESEncryption) checked directly, and whole flows driven through a Play session that loads
 * scenes, types, clicks, presses keys and waits. Play writes the player list the game loads at
 * startup, so each test's setup picks its players, messages and experience. Assertions read either
 * the captured console text or live static state such as Globalizer and UserManager. The assembly
 * disables parallel runs because every Play redirects Console.Out and changes environment
 * variables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Start_signs_in_with_stored_credentials_or_falls_back_to_auth()
    {
        // Ann signs in first, then Bob registers; the restart afterwards has credentials it can
        // reuse.
        using var p = new Play().SignIn().Do("load Auth", "type RegistrationController.UserName Bob",
            "type RegistrationController.Email bob@example.com", "type RegistrationController.Password x",
            "type RegistrationController.RetypePassword x", "click RegistrationController.Registration");
        p.Restart().Do("wait 0.1");
        Assert.Contains("log: Auto Authentication Success.\nscene: Home", p.Output);
        // After logging out, nothing is stored, so the restarted game must fall back to Auth; at
        // 19 seconds it has not done so yet.
        p.Do("load Menu", "click MenuController.Logout").Restart().Do("wait 19");
        // Only the text after the last Welcome is checked, so Auth scenes from the earlier runs do
        // not count.
        Assert.DoesNotContain("scene: Auth", p.Output.Substring(p.Output.LastIndexOf("scene: Welcome")));
        p.Do("wait 1.1");
        Assert.EndsWith("scene: Auth\n", p.Output);
    }

    /// <summary>
    /// Each click must report only the first unmet rule, so the expected messages follow the order
    /// of the fields in each controller.
    /// </summary>
    [Fact]
    public void Sign_in_and_registration_fields_are_checked_in_order()
    {
        using var p = new Play().Do("load Auth");
        ChecksInOrder(p, "AuthController.Login", "AuthController/MessageText",
            new[] { "Email field is require.", "Password field is require." }, "AuthController.Email ann@example.com");
        // The last two password values differ on purpose, so that the final click reaches the
        // mismatch rule.
        ChecksInOrder(p, "RegistrationController.Registration", "RegistrationPanel/MessageText",
            new[] { "Username is required field.", "Email is required field.", "Password is required field.",
                "RetypePassword is required field.", "Password and Retype password must be same." },
            "RegistrationController.UserName Cid", "RegistrationController.Email cid@example.com",
            "RegistrationController.Password pw", "RegistrationController.RetypePassword px");
    }

    [Fact]
    public void Password_fields_are_checked_in_order()
    {
        // The password panel needs a signed-in player, so the session signs in before filling it.
        using var p = new Play().SignIn();
        ChecksInOrder(p, "PasswordController.Save", "PasswordPanel/MessageText",
            new[] { "Old password is required.", "New password is required.", "Retype pssword is required.",
                "New password and Retype password must be same." },
            "PasswordController.OldPassword pw", "PasswordController.NewPassword a", "PasswordController.RetypePassword b");
    }

    /// <summary>Clicks the action, filling one more field after each click: each click reports the next check.</summary>
    static void ChecksInOrder(Play p, string action, string message, string[] expected, params string[] fields)
    {
        // With n messages and n-1 fields, the last click runs with every field filled, reaching
        // the final rule. For the login check, click 1 gets the email error, the email is typed,
        // and click 2 gets the password error.
        for (int i = 0; i < expected.Length; i++)
        {
            p.Do("click " + action);
            // Show prints text values in quotes, so the expected message is quoted and matched as
            // a prefix.
            Assert.StartsWith("\"" + expected[i] + "\"", p.Line(message));
            if (i < fields.Length)
                p.Do("type " + fields[i]);
        }
    }

    [Fact]
    public void Level_thresholds_agree_83_is_level_1_and_84_level_2()
    {
        Assert.Equal(1, new Friend { Experience = 83 }.Level);
        Assert.Equal(2, new Friend { Experience = 84 }.Level);
        // Ann has 83 experience and bestScore 1, and the second player has 84 and bestScore 2.
        using var p = new Play("[" + Play.Ann + ",\"experience\":83,\"bestScore\":1},{\"id\":\"b0000\",\"experience\":84,\"bestScore\":2}]")
            .SignIn().Do("wait 0.1");
        Assert.StartsWith("\"Level 1\"", p.Line("LevelPanel/Level"));
        // Changing the signed-in player's experience needs a reload of Menu before the level panel
        // shows it.
        UserManager.instance.Experience = 84;
        p.Do("load Menu", "wait 0.1");
        Assert.StartsWith("\"Level 2\"", p.Line("LevelPanel/Level"));
        // The test expects leader entry 1 to be the bestScore 2 player (level 2) and entry 2 to be
        // Ann (level 1).
        p.Do("load Home", "click LeaderListItem.ShowDetail 1");
        Assert.StartsWith("\"2\"", p.Line("DetailPanel/LevelText"));
        p.Do("click LeaderListItem.ShowDetail 2");
        Assert.StartsWith("\"1\"", p.Line("DetailPanel/LevelText"));
    }

    [Fact]
    public void Match_score_counts_destroyed_enemies_and_experience_is_whole_thousands()
    {
        var match = new Match(DateTime.Now);
        match.Destroyed.Add(new Enemy(EnemyType.Air, "Air", 1500, ""));
        match.Destroyed.Add(new Enemy(EnemyType.Ground, "Ground", 999, ""));
        // Skipped enemies add nothing: 1500 + 999 = 2499, and 2499 holds 2 whole thousands of
        // experience.
        match.Skipped.Add(new Enemy(EnemyType.Air, "Air", 5000, ""));
        Assert.Equal(2499, match.Score);
        Assert.Equal(2, match.Experience);
    }

    [Fact]
    public void Saved_matches_keep_the_ten_best_and_refuse_a_foreign_file()
    {
        using var p = new Play();
        // Scores are (i % 6 + 1) * 100, giving 200…600 twice and a single 100 at i = 6; that
        // lowest match is the one dropped when eleven are saved.
        for (int i = 1; i <= 11; i++)
        {
            // Resetting per loop starts each match empty, so each saved match holds exactly one
            // enemy.
            Globalizer.init();
            Globalizer.CurrentMatch.Destroyed.Add(new Enemy(EnemyType.Air, "Air", (i % 6 + 1) * 100, ""));
            Globalizer.SaveMatch();
        }
        List<Match> kept = Globalizer.GetMatches();
        Assert.Equal(10, kept.Count);
        Assert.DoesNotContain(kept, x => x.Score == 100);
        // Overwriting matches.dat with a list of strings makes the load fail with
        // SerializationException rather than return a list.
        using (var file = File.Create(Path.Combine(p.Data, "matches.dat")))
            new BinaryFormatter().Serialize(file, new List<string> { "x" });
        Assert.Throws<SerializationException>(() => Globalizer.GetMatches());
    }

    [Fact]
    public void DES_round_trips_and_refuses_a_wrong_password()
    {
        var des = new DESEncryption();
        string cipher = des.Encrypt("secret", Play.AnnId);
        Assert.True(des.TryDecrypt(cipher, Play.AnnId, out string plain));
        Assert.Equal("secret", plain);
        // A wrong key makes TryDecrypt return false and set the output to an empty string.
        Assert.False(des.TryDecrypt(cipher, "b00000000000000000000002", out plain));
        Assert.Equal("", plain);
    }

    [Fact]
    public void Message_types_map_to_subjects_and_icons()
    {
        Assert.Equal(Constants.Icons.STAR, new Message { Type = MailType.HighScore }.Icon);
        Assert.Equal(Constants.Icons.FRIENDS, new Message { Type = MailType.FriendRequest }.Icon);
        Assert.Equal(Constants.Icons.ACHIEVEMENT, new Message { Type = MailType.RankChanged }.Icon);
        Assert.Equal(Constants.Icons.MAIL, new Message { Type = MailType.General }.Icon);
        using var p = new Play("[" + Play.Ann + ",\"messages\":[{\"id\":\"m1\",\"class\":\".ScriptMessage\"},"
            + "{\"id\":\"m2\",\"class\":\".SocialRankChangedMessage\"}]}]").SignIn().Do("load Messages");
        Assert.StartsWith("\"Global Rank Changed\"", p.Lines("MessageItemController(Clone)/SubjectText")[0]);
        // The ScriptMessage comes second, with an empty subject and the general Mail icon.
        Assert.StartsWith("\"\"", p.Lines("MessageItemController(Clone)/SubjectText")[1]);
        Assert.StartsWith("image Mail", p.Lines("MessageItemController(Clone)/Icon")[1]);
    }

    [Fact]
    public void Airship_weapons_keep_their_cool_downs_and_stocks()
    {
        // Two A presses leave 4 bombs, but two Space presses yield one bullet, so the gun has a
        // cool-down.
        using var p = new Play().Do("load Home", "click MainMenuController.Restart", "key A", "key A", "key Space", "key Space");
        Assert.Equal(4, Globalizer.BombCount);
        Assert.Single(Engine.Objects, x => x.name == "Bullet(Clone)");
        // Five more bombs are tried against the 4 left; the count stops at zero.
        for (int i = 0; i < 5; i++)
            p.Do("wait 0.3", "key A");
        Assert.Equal(0, Globalizer.BombCount);
        Assert.DoesNotContain(Engine.Objects, x => x.name == "Bomb(Clone)" && x.transform.position.y > 1);
        p.Do("click MainMenuController.Restart", "key F", "key F");
        Assert.Equal(2, Globalizer.FlareCount);
        // Using one flare directly leaves one more; each F press is spaced past the cool-down.
        Globalizer.UseFlare();
        p.Do("wait 1.1", "key F", "wait 1.1", "key F");
        Assert.Equal(0, Globalizer.FlareCount);
        Assert.Null(GameObject.Find("Flare(Clone)"));
        // While paused, Space must not fire.
        p.Do("click MainMenuController.Pause", "wait 0.3", "key Space");
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }

    [Fact]
    public void Airship_falls_to_air_enemies_and_to_missiles_without_a_flare()
    {
        using var p = new Play().Do("load Home", "click MainMenuController.Restart");
        // An air enemy at (-6, 2) reaches the airship at once and ends the game.
        p.Spawn(0, -6, 2);
        p.Do("wait 0.1");
        Assert.EndsWith("scene: GameOver\n", p.Output);
        // The flare fired here stops the first missile, which scores 300, and the level continues.
        p.Do("click MainMenuController.Restart", "key F");
        Missile(-5, 2);
        p.Do("wait 0.1");
        Assert.Equal(300, Globalizer.Point);
        Assert.Equal(3, Globalizer.FlareCount);
        Assert.EndsWith("scene: Level-1\n", p.Output);
        // No new flare was fired, so this missile ends the game.
        Missile(-5, 2);
        p.Do("wait 0.1");
        Assert.EndsWith("scene: GameOver\n", p.Output);
    }

    [Fact]
    public void Spells_give_a_life_and_a_bomb()
    {
        using var p = new Play().Do("load Home", "click MainMenuController.Restart");
        // Index 2 maps to SpellUnits[0] in Spawn; shooting it and then destroying it adds one
        // life.
        p.Spawn(2, 0, 1);
        p.Do("key Space", "wait 0.5", "click HeartSpell.DestroyNow");
        Assert.Equal(11, Globalizer.Life);
        p.Spawn(3, 0, 1);
        // Index 3 is SpellUnits[1]; destroying it adds two bombs and a flare.
        p.Do("wait 0.5", "key Space", "wait 0.5", "click StarSpell.DestroyNow");
        Assert.Equal(6, Globalizer.BombCount);
        Assert.Equal(3, Globalizer.FlareCount);
    }

    [Fact]
    public void Renderers_are_visible_while_their_bounds_meet_the_camera_view()
    {
        using var p = new Play().Do("load Level-1");
        var thing = new GameObject("Thing");
        var renderer = thing.AddComponent<Renderer>();
        // Positions near the Level-1 camera's edge: the first still meets the view, and the other
        // two fall just outside it horizontally and vertically.
        thing.transform.position = new Vector3(-9.3f, 5.4f, 0);
        Assert.True(renderer.IsVisibleFrom(Camera.main));
        thing.transform.position = new Vector3(-9.5f, 0, 0);
        Assert.False(renderer.IsVisibleFrom(Camera.main));
        thing.transform.position = new Vector3(0, -5.6f, 0);
        Assert.False(renderer.IsVisibleFrom(Camera.main));
    }

    [Fact]
    public void Invite_asks_again_for_user_friends_first()
    {
        using var p = new Play().SignIn();
        // The token lacks user_friends, so the Facebook button must ask for it again before
        // inviting.
        AccessToken.CurrentAccessToken = new AccessToken("t", FB.StandInUserId, new[] { "public_profile" });
        p.Do("click MenuController.Facebook");
        Assert.StartsWith("\"Thank you for a permission.\"", p.Line("MenuController/MessageText"));
        Assert.Contains("user_friends", AccessToken.CurrentAccessToken.Permissions);
    }

    static void Missile(float x, float y)
    {
        var portal = GameObject.Find("Portal").GetComponent<PortalController>();
        // The ground enemy prefab's weapon serves as the missile, placed near the airship at the
        // given point.
        var missile = UnityEngine.Object.Instantiate(portal.Prefabs[1].GetComponent<AttackController>().Weapon);
        missile.transform.position = new Vector3(x, y, 0);
    }
}
