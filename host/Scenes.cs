// The host's scene table: builds, in code, the objects of each scene that the game loads, wired as
// the editor would wire them. Objects are named after the fields that point at them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Shared palette: rows, panels and the level panel get these three colors.
    /// </summary>
    static readonly Color Highlight = new Color(1, 0.8f, 0), Online = new Color(0.2f, 0.8f, 0.2f), Offline = new Color(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// The current scene's single LoadingController, made by the first Wire that needs one.
    /// </summary>
    static LoadingController loading;

    /// <summary>
    /// Host.Start installs this as Engine.Build; it is called with the scene name. All scenes but
    /// ScoreBoard, LevelUp and the levels get a UserManager.
    /// </summary>
    public static void Build(string name)
    {
        // Cleared so that a loading panel from the previous scene is never handed out again.
        loading = null;
        switch (name)
        {
            case "Welcome":
                Make<UserManager>("UserManager");
                Wire(Make<WelcomeController>("WelcomeController"));
                break;
            case "Auth":
                Make<UserManager>("UserManager");
                var registration = Wire(Make<RegistrationController>("RegistrationPanel"));
                Panel(registration);
                Wire(Make<AuthController>("AuthController")).RegistrationPanel = (RectTransform)registration.transform;
                break;
            case "Home":
                Make<UserManager>("UserManager");
                Wire(Make<MainMenuController>("MainMenuController"));
                Wire(Make<AboutController>("AboutController"));
                var board = Make<LeaderBoardController>("LeaderBoardController");
                // ItemModel and DetailPanel are set before Wire, which only fills empty fields, so
                // these are kept.
                board.ItemModel = LeaderRow();
                board.DetailPanel = Detail();
                Wire(board);
                break;
            case "Menu":
                Make<UserManager>("UserManager");
                var menu = Make<MenuController>("MenuController");
                var level = Wire(Make<LevelController>("LevelPanel"));
                // Colors in the order online, highlight, offline.
                level.colors = new[] { Online, Highlight, Offline };
                var password = Wire(Make<PasswordController>("PasswordPanel"));
                Panel(password);
                menu.LevelPanel = (RectTransform)level.transform;
                menu.PasswordPanel = (RectTransform)password.transform;
                Wire(menu);
                // FacebookButton exists only after Wire has made it, so its label is added here.
                Make<Text>("Text", menu.FacebookButton.transform);
                break;
            case "Messages":
                Make<UserManager>("UserManager");
                var messages = Make<MessageController>("MessageController");
                var message = Row<MessageItemController>("MessageItemController");
                message.Readed = Offline;
                messages.ItemModel = (RectTransform)message.transform;
                Wire(messages);
                break;
            case "Ranking":
                Make<UserManager>("UserManager");
                var ranking = Make<RankingController>("RankingController");
                ranking.ItemModel = LeaderRow();
                ranking.DetailPanel = Detail();
                Wire(ranking);
                break;
            case "ScoreBoard":
                var scores = Make<ScoreListController>("ScoreListController");
                var score = Row<ScoreListItemController>("ScoreListItemController");
                score.StarColor = Highlight;
                // StarPanel was made by Wire inside Row; three Image children, Star1 to Star3, go
                // under it.
                for (int i = 1; i <= 3; i++)
                    Make<Image>("Star" + i, score.StarPanel);
                // The row is marked as a template again now that its stars are added.
                Engine.Template(score.gameObject);
                scores.ItemModel = (RectTransform)score.transform;
                Wire(scores);
                break;
            case "FriendList":
                Make<UserManager>("UserManager");
                var friends = Make<FriendListController>("FriendListController");
                var friend = Row<FriendListItemController>("FriendListItemController");
                friend.Online = Online;
                friend.MarkColor = Highlight;
                friends.ItemModel = (RectTransform)friend.transform;
                friends.DetailPanel = Detail();
                Wire(friends);
                break;
            case "Level-1":
            case "Level-2":
            case "Level-3":
                // The digit at index 6 of "Level-N" gives the level: "Level-2" gives 2.
                Level(name[6] - '0');
                break;
            case "LevelUp":
                Make<LevelUpController>("LevelUpController").gameObject.AddComponent<Animator>();
                break;
            case "GameOver":
                Make<UserManager>("UserManager");
                Wire(Make<GameOverController>("GameOverController"));
                Wire(Make<MainMenuController>("MainMenuController"));
                break;
            default:
                throw new ArgumentException("no scene " + name);
        }
        // The shared loading panel starts hidden once the whole scene is built.
        if (loading != null)
            loading.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each object gets a RectTransform. Asking for RectTransform returns that transform instead of
    /// adding a second one, and a null parent leaves the object at the root.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        return typeof(T) == typeof(RectTransform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    /// <summary>Fills the empty public fields that hold UI parts with new child objects named after the
    /// fields; every LoadingPanel field gets the scene's one LoadingController, hidden until shown.</summary>
    static T Wire<T>(T component) where T : Component
    {
        // Only public fields are looked at, and a field already holding a value is skipped, so
        // callers set fields they care about before calling Wire.
        foreach (FieldInfo field in component.GetType().GetFields())
        {
            Type type = field.FieldType;
            if (!typeof(Component).IsAssignableFrom(type) || (Object)field.GetValue(component) != null)
                continue;
            if (type == typeof(LoadingController))
                field.SetValue(component, loading = loading ?? Make<LoadingController>("LoadingPanel"));
            else if (!typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                var go = new GameObject(field.Name, typeof(RectTransform));
                go.transform.parent = component.transform;
                // A RectTransform field gets the child's own transform; any other type is added to
                // the child. A Text field named ScoreText, for example, gives a child "ScoreText"
                // holding a Text.
                field.SetValue(component, type == typeof(RectTransform) ? go.transform : go.AddComponent(type));
            }
        }
        return component;
    }

    /// <summary>A panel that slides in and out: its Animator starts disabled until the script enables it.</summary>
    static void Panel(Component panel)
    {
        // The Animator is added disabled.
        panel.gameObject.AddComponent<Animator>().enabled = false;
    }

    /// <summary>A list row template: a RectTransform 50 high with an Image and the row script.</summary>
    static T Row<T>(string name) where T : Component
    {
        // The row is 50 high and has an Image; its own fields are wired before it is marked as a
        // template.
        var row = Make<T>(name);
        ((RectTransform)row.transform).sizeDelta = new Vector2(0, 50);
        row.gameObject.AddComponent<Image>();
        Wire(row);
        Engine.Template(row.gameObject);
        return row;
    }

    /// <summary>
    /// Leaderboard row template, used by both Home and Ranking.
    /// </summary>
    static RectTransform LeaderRow()
    {
        var row = Row<LeaderListItem>("LeaderListItem");
        row.highlightColor = Highlight;
        return (RectTransform)row.transform;
    }

    /// <summary>
    /// Each call makes a new DetailPanel wired with its own fields and a disabled Animator.
    /// </summary>
    static RectTransform Detail()
    {
        var detail = Wire(Make<PlayerDetailController>("DetailPanel"));
        Panel(detail);
        detail.OnlineColor = Online;
        detail.OfflineColor = Offline;
        return (RectTransform)detail.transform;
    }

    /// <summary>A thing of the game: a box that is drawn and collides.</summary>
    static GameObject Thing(string name, float width, float height, float x = 0, float y = 0)
    {
        // Game things have a plain Transform; the drawn size and the collider size are the same.
        var go = new GameObject(name);
        go.AddComponent<Renderer>().size = new Vector3(width, height, 0);
        go.AddComponent<Collider2D>().size = new Vector2(width, height);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Returns its argument so that marking a template can be chained.
    /// </summary>
    static GameObject Template(GameObject go)
    {
        Engine.Template(go);
        return go;
    }

    /// <summary>
    /// A speed of 0 adds no MovementController; the missile moves only by its MissileController.
    /// </summary>
    static GameObject Enemy(string name, EnemyType type, int points, float speed)
    {
        var go = Thing(name, 1, 1);
        var enemy = go.AddComponent<EnemyController>();
        enemy.enemyType = type;
        enemy.Point = points;
        if (speed > 0)
            go.AddComponent<MovementController>().speed = new Vector2(speed, speed);
        return Template(go);
    }

    /// <summary>
    /// The spell template becomes the carrier's Spell, and the carrier is returned so it can go
    /// straight into SpellUnits.
    /// </summary>
    static GameObject Spell<T>(string name, GameObject carrier) where T : Component
    {
        var spell = Thing(name, 1, 1);
        spell.AddComponent<T>();
        carrier.GetComponent<EnemyController>().Spell = Template(spell);
        return carrier;
    }

    /// <summary>A level: the airship at the left fires down-forward and drops bombs; the portal at the
    /// right sends air and ground enemies below it, faster in later levels. Missiles are slow, so a
    /// game with no input ends by lost lives.</summary>
    static void Level(int number)
    {
        // The pace grows by a quarter per level: 1, 1.25 and 1.5. Level 3 air enemies therefore
        // move at 4 × 1.5 = 6.
        float pace = 1 + (number - 1) * 0.25f;
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        // LeftCount only exists after Wire has made it, so its Animator is added on the next line.
        var main = Wire(Make<MainController>("MainController"));
        main.LeftCount.gameObject.AddComponent<Animator>();
        var menu = Make<MainMenuController>("MainMenuController");
        Panel(menu);
        // Counter is set before Wire so it is kept. It carries a ResumeController and is itself a
        // template.
        menu.Counter = Make<Text>("Counter");
        menu.Counter.gameObject.AddComponent<ResumeController>();
        Template(menu.Counter.gameObject);
        Wire(menu);
        // PauseButton was made by Wire; it gets an Image here.
        menu.PauseButton.gameObject.AddComponent<Image>();

        var bullet = Template(Thing("Bullet", 0.5f, 0.5f));
        // Bullets move 20 forward and 4 down per unit of speed.
        bullet.AddComponent<BulletController>().speed = new Vector2(20, -4);
        var bomb = Template(Thing("Bomb", 0.5f, 0.5f));
        bomb.AddComponent<BombController>();
        // Bombs fall straight down at speed 6.
        var fall = bomb.AddComponent<MovementController>();
        fall.speed = new Vector2(0, 6);
        fall.direction = new Vector2(0, -1);
        var flare = Template(Thing("Flare", 1.5f, 1.5f));
        flare.AddComponent<FlareController>();

        // Missiles are worth 300 points, have no movement speed, and do not cost a life.
        var missile = Enemy("Missile", EnemyType.Weapon, 300, 0);
        missile.GetComponent<EnemyController>().LifeDeduct = false;
        var homing = missile.AddComponent<MissileController>();
        // Homing speed grows with pace: 0.3, 0.375 and 0.45.
        homing.speed = 0.3f * pace;
        homing.PrimaryTargetName = "AirShip";
        // The fallback target is found by the name a copy of the Flare template carries.
        homing.AlternateTargetName = "Flare(Clone)";
        var ground = Enemy("Ground", EnemyType.Ground, 1000, 3 * pace);
        // Ground enemies carry a bomb and fire a missile every 1 to 2 time units.
        ground.GetComponent<EnemyController>().LoadBomb = true;
        var attack = ground.AddComponent<AttackController>();
        attack.Weapon = missile;
        attack.CoolDownRange = new Vector2(1, 2);

        // The airship is 2 by 1 and starts at (-6, 2), left of the centered camera.
        var ship = Thing("AirShip", 2, 1, -6, 2);
        ship.AddComponent<Animator>();
        var airship = ship.AddComponent<AirShipController>();
        airship.bombPrefab = bomb;
        airship.Bullet = bullet;
        airship.Flare = flare;
        // The explosion template draws and carries the ParticleSystem that the ship's
        // ExplosionController plays.
        var smoke = Template(new GameObject("Explosion"));
        smoke.AddComponent<Renderer>();
        ship.AddComponent<ExplosionController>().effects = new[] { smoke.AddComponent<ParticleSystem>() };

        var portal = new GameObject("Portal").AddComponent<PortalController>();
        // The portal stands at x 9, on the right.
        portal.transform.position = new Vector3(9, 0, 0);
        portal.MaxY = 0.8f;
        portal.CoolDown = new Vector2(1, 2);
        portal.MaxSpellCount = 3;
        // The same ground template is used both for the portal's spawns and for its attack wiring
        // above; spells come only through SpellUnits.
        portal.Prefabs = new[] { Enemy("Air", EnemyType.Air, 500, 4 * pace), ground };
        portal.SpellUnits = new[]
        {
            Spell<HeartSpell>("Heart", Enemy("HeartCarrier", EnemyType.Air, 500, 4 * pace)),
            Spell<StarSpell>("Star", Enemy("StarCarrier", EnemyType.Air, 500, 4 * pace))
        };

        // The ground is a 40-wide collider strip at y -5.
        Thing("GroundLevel", 40, 1, 0, -5);
        var background = new GameObject("Background").AddComponent<ScrollController>();
        background.speed = new Vector2(1, 0);
        background.isLoop = true;
        // Two 18-wide skies sit side by side at x 0 and x 18 under a background that scrolls and
        // loops.
        for (int i = 0; i < 2; i++)
        {
            var sky = new GameObject("Sky" + (i + 1));
            sky.AddComponent<Renderer>().size = new Vector3(18, 10, 0);
            sky.transform.parent = background.transform;
            sky.transform.position = new Vector3(i * 18, 0, 0);
        }
    }
}
