// The host's part, as the Unity editor would play it: lays out the game's scene and prefabs in code (the
// scene file is not written), runs its frames and turns typed commands into input, clicks and triggers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>
    /// One frame at 60 frames a second. Commands that take a single frame step the host by this,
    /// and touch, release, click, open, hit, drop and win do so.
    /// </summary>
    public const float FRAME = 1f / 60f;

    /// <summary>Clears the world, lays out the scene and runs its first frames (every Start, the ship's too).</summary>
    public static void Load(string dataPath, bool mobile)
    {
        Host.Clear();
        // This is set before any component is added, because God's Awake reads Screen.width and
        // Screen.height and GameDataManager's Awake reads Application.persistentDataPath.
        Host.SetPlatform(1080, 1920, dataPath, mobile);
        // Registered before the scene is laid out, so the Resources.Load calls made from the
        // scene's Awake and Start methods find these paths.
        RegisterPrefabs();

        // The root starts inactive, so no component added below runs Awake until the root is
        // activated at the end of Load. By then every UI field has been assigned.
        GameObject t_scene = Make("Scene", null, false);
        Camera t_camera = Make("Main Camera", t_scene).AddComponent<Camera>();
        // God turns the screen corners into MIN_WORLD and MAX_WORLD through this camera's
        // ScreenToWorldPoint, so its size and position set the play area.
        t_camera.orthographicSize = 10f;
        t_camera.transform.position = new Vector3(0, 0, -10);
        Make("GameDataManager", t_scene).AddComponent<GameDataManager>();
        Make("God", t_scene).AddComponent<God>();
        Make("LevelManager", t_scene).AddComponent<LevelManager>();
        Make("PlayerManager", t_scene).AddComponent<PlayerManager>();
        Make("PropManager", t_scene).AddComponent<PropManager>();
        Make("AudioManager", t_scene).AddComponent<AudioManager>();
        Make("EffectManager", t_scene).AddComponent<EffectManager>();
        Make("GoldAnimation", t_scene).AddComponent<GoldAnimation>();
        Make("GameSdksManager", t_scene).AddComponent<GameSdksManager>();
        Make("UmengManager", t_scene).AddComponent<UmengManager>();
        Make("ShareManager", t_scene).AddComponent<ShareManager>();
        Make("IOSPluginManager", t_scene).AddComponent<IOSPluginManager>();
        Make("PurchaseManager", t_scene).AddComponent<Function.PurchaseManager>();
        Make("UbhObjectPool", t_scene).AddComponent<UbhObjectPool>();
        // These names match God's BORDER_UP to BORDER_RIGHT strings. Each border gets a Collider2D
        // so it can take part in triggers.
        foreach (string t_border in new[] { "Border_up", "Border_down", "Border_left", "Border_right" })
        {
            Make(t_border, t_scene).AddComponent<Collider2D>();
        }

        GameObject t_canvas = Make("Canvas", t_scene);
        // This object sits under the scene root and not under the canvas, so Describe, which lists
        // only the canvas's children, never shows it as a view.
        UIMananger t_ui = Make("UIMananger", t_scene).AddComponent<UIMananger>();
        t_ui.view_main = Make("View_main", t_canvas);
        t_ui.bt_start = Make("bt_start", t_ui.view_main);
        // Views made inactive stay hidden until a click or an open command turns them on. Describe
        // skips them while they are off.
        t_ui.view_gameBlack = Make("view_gameBlack", t_canvas, false);
        // The results view is built while inactive, so its fields are set before its Awake.
        t_ui.view_over = LayOutOver(Make("View_over", t_canvas, false));
        t_ui.view_revive = Make("View_revive", t_canvas, false).AddComponent<View_revive>();
        t_ui.view_revive.bt_revive = Make("bt_revive", t_ui.view_revive.gameObject);
        t_ui.view_revive.text_time = Label("text_time", t_ui.view_revive.gameObject);

        View_set t_set = Make("View_set", t_canvas, false).AddComponent<View_set>();
        t_set.touch = Make("touch", t_set.gameObject);
        t_set.shake = Make("shake", t_set.gameObject).AddComponent<Toggle>();
        t_set.sound = Make("sound", t_set.gameObject).AddComponent<Toggle>();
        t_set.home = Make("home", t_set.gameObject);
        t_set.removeAd = Make("removeAd", t_set.gameObject);
        t_set.resetBuy = Make("resetBuy", t_set.gameObject);

        // The prompt and the tutorial start active, so they run as soon as the root is activated.
        GameObject t_prompt = Make("View_prompt", t_canvas);
        Label("text", t_prompt);
        t_prompt.AddComponent<View_prompt>();
        GameObject t_teach = Make("View_teach", t_canvas);
        View_teach t_teachView = t_teach.AddComponent<View_teach>();
        t_teachView.bt = Make("bt_teach", t_teach);
        // There are three tutorial pages, one for each entry of GameData.teach.
        t_teachView.teachs = new[] { Make("teach0", t_teach), Make("teach1", t_teach), Make("teach2", t_teach) };

        GameObject t_timeLevel = Make("View_timeLevel", t_canvas, false);
        t_timeLevel.AddComponent<UIScaleAnimation>();
        t_timeLevel.AddComponent<View_timeLevel>().bt_close = Make("bt_close", t_timeLevel);

        WuQiCellView t_cell = Make("WuQiCell", t_canvas).AddComponent<WuQiCellView>();
        t_canvas.AddComponent<ToggleGroup>();
        t_cell.toggle = Make("toggle", t_cell.gameObject).AddComponent<Toggle>();
        t_cell.icon = Make("icon", t_cell.gameObject).AddComponent<WuQiIcon>();
        Make("image", t_cell.icon.gameObject).AddComponent<Image>();
        t_cell.newTag = Make("newTag", t_cell.gameObject);
        t_cell.stars = new[] { Make("star0", t_cell.gameObject), Make("star1", t_cell.gameObject), Make("star2", t_cell.gameObject) };

        // Activating the root wakes every component whose objects are active in the hierarchy. The
        // views left inactive wait until they are opened. The step that follows gives
        // LevelManager.Start the chance to create the ship, which Run and Describe read through
        // PlayerManager.Instance.player.
        t_scene.SetActive(true);
        Host.Step(0.1f);
    }

    static View_over LayOutOver(GameObject p_go)
    {
        View_over t_over = p_go.AddComponent<View_over>();
        t_over.bt_get = Make("bt_get", p_go);
        t_over.bt_get_double = Make("bt_get_double", p_go);
        t_over.bt_shake = Make("bt_shake", p_go);
        t_over.text_gold = Label("text_gold", p_go);
        t_over.text_gold_double = Label("text_gold_double", p_go);
        t_over.bossTag = Make("bossTag", p_go).AddComponent<Image>();
        t_over.prograssBar = Make("prograssBar", p_go).AddComponent<Image>();
        t_over.text_level_win = Make("text_level_win", p_go);
        t_over.text_level_fail = Label("text_level_fail", p_go);
        t_over.level_X = Make("level_X", p_go);
        // There are five level slots in a row. Slot i sits at x = -400 + 200 * i and y = 300, so
        // slot 0 is at -400, slot 2 at 0 and slot 4 at 400. Their names, level000_obj to
        // level004_obj, match the fields.
        GameObject[] t_slots = new GameObject[5];
        for (int i = 0; i < t_slots.Length; i++)
        {
            t_slots[i] = Make("level00" + i + "_obj", p_go);
            t_slots[i].transform.localPosition = new Vector3(-400 + 200 * i, 300, 0);
        }
        t_over.level000_obj = t_slots[0];
        t_over.level001_obj = t_slots[1];
        t_over.level002_obj = t_slots[2];
        t_over.level003_obj = t_slots[3];
        t_over.level004_obj = t_slots[4];
        // Slot 0 gets no label. Slots 1 to 4 carry the last, current, next and next-but-one level
        // numbers.
        t_over.text_level_last = Label("text_level_last", t_slots[1]);
        t_over.text_level_current = Label("text_level_current", t_slots[2]);
        t_over.text_level_next = Label("text_level_next", t_slots[3]);
        t_over.text_level_next_next = Label("text_level_next_next", t_slots[4]);
        return t_over;
    }

    /// <summary>The prefabs and placeholder art under their Resources paths.</summary>
    static void RegisterPrefabs()
    {
        // Each path is registered with a factory that builds the object, not with a built object.
        Host.Register("Player/PlayerWithShot", () => BuildPlayer("PlayerWithShot", PlayerType.Player1));
        Host.Register("Player/PlayerWithShot_player2", () => BuildPlayer("PlayerWithShot_player2", PlayerType.Player2));
        Host.Register("WuQi/WuQi001", () => Prefab("WuQi001", p_go =>
        {
            WuQi001 t_wuQi = p_go.AddComponent<WuQi001>();
            t_wuQi.animatorLeft = Make("left", p_go).AddComponent<Animator>();
            t_wuQi.animatorRight = Make("right", p_go).AddComponent<Animator>();
            // With no separate shot object, the n-way shot and its controller share the child. It
            // fires the default WuQiBullet and does not loop.
            t_wuQi.shotCtrl01 = ShotCtrl(Make("shot01", p_go));
            t_wuQi.shotCtrl02 = ShotCtrl(Make("shot02", p_go));
        }));
        Host.Register("WuQi/WuQi002", () => Prefab("WuQi002", p_go =>
        {
            WuQi002 t_wuQi = p_go.AddComponent<WuQi002>();
            t_wuQi.shotCtrl01 = ShotCtrl(Make("shot01", p_go));
            t_wuQi.shotCtrl02 = ShotCtrl(Make("shot02", p_go));
        }));
        // There is one prop prefab for each PropType value, under "Prop/" plus the value's name.
        // This is the path PropManager.CreateProp loads. Each loop pass has its own t_type, so
        // each factory keeps its own type.
        foreach (PropType t_type in Enum.GetValues(typeof(PropType)))
        {
            Host.Register("Prop/" + t_type, () => Prefab("Prop_" + t_type, p_go =>
            {
                Make("sprite", p_go).AddComponent<SpriteRenderer>();
                p_go.AddComponent<Collider2D>();
                // The type is set before activation. PropManager.Recycle pools props by this
                // field.
                p_go.AddComponent<Prop>().type = t_type;
            }));
        }
        Host.Register("Effect/MagicNovaBlue", () => Prefab("MagicNovaBlue", p_go => { }));
        foreach (string t_bullet in new[] { "PlayerBullet_normal", "PlayerBullet_qiangHua", "PlayerBullet_gold", "PlayerBullet_double", "WuQiBullet" })
        {
            Host.Register("Bullet/" + t_bullet, () => Prefab(t_bullet, p_go => p_go.AddComponent<UbhBullet>()));
        }
        // The pooled root carries the bullet. Its child, named Player.NAME_ENEMY_BULLET, carries
        // the collider, and Hit finds that child by name and uses it as the trigger partner.
        Host.Register("Bullet/EnemyBullet", () => Prefab("EnemyBulletRoot", p_go =>
        {
            p_go.AddComponent<UbhBullet>();
            Make(Player.NAME_ENEMY_BULLET, p_go).AddComponent<Collider2D>();
        }));
        // Ten placeholder sprites, Image/f1 to Image/f10.
        for (int i = 1; i <= 10; i++) Host.Register("Image/f" + i, new Sprite());
        // AudioManager.Play loads "Sound/" plus a name, so these two clips are the only sounds
        // that resolve.
        foreach (string t_sound in new[] { "Prop", "Sound_ui_dianji" }) Host.Register("Sound/" + t_sound, new AudioClip());
    }

    static GameObject BuildPlayer(string p_name, PlayerType p_type)
    {
        return Prefab(p_name, p_go =>
        {
            Player t_player = p_go.AddComponent<Player>();
            t_player.type = p_type;
            t_player.uiAnimation = p_go.AddComponent<PlayerUIAnimation>();
            p_go.AddComponent<Collider2D>();
            // The ship's n-way shot sits on a child named "5WayShot", while its looping controller
            // sits on the ship itself. It fires PlayerBullet_normal.
            ShotCtrl(p_go, Make("5WayShot", p_go), "Bullet/PlayerBullet_normal", true);
            // Each load names a bullet prefab registered by the loop in RegisterPrefabs.
            t_player.bulletType_normal = Resources.Load("Bullet/PlayerBullet_normal") as GameObject;
            t_player.bulletType_qiangHua = Resources.Load("Bullet/PlayerBullet_qiangHua") as GameObject;
            t_player.bulletType_gold = Resources.Load("Bullet/PlayerBullet_gold") as GameObject;
            t_player.bulletType_double = Resources.Load("Bullet/PlayerBullet_double") as GameObject;
            t_player.sanJiao_death = Make("sanJiao_death", p_go);
            t_player.sanJiao_alive = Make("sanJiao_alive", p_go);
            // The wuAnimation child starts hidden.
            t_player.wuAnimation = Make("wuAnimation", p_go, false);
            t_player.wuAnimation.AddComponent<SpriteRenderer>();
            t_player.hpBody = Make("hpBody", p_go);
        });
    }

    /// <summary>A shot controller with one n-way shot: a weapon's fires once per start, the ship's loops.</summary>
    static UbhShotCtrl ShotCtrl(GameObject p_go, GameObject p_shotGo = null, string p_bullet = "Bullet/WuQiBullet", bool p_loop = false)
    {
        // Given a separate shot object, the shot goes there and the controller stays on p_go.
        // Otherwise both go on p_go.
        UbhNwayShot t_shot = (p_shotGo ?? p_go).AddComponent<UbhNwayShot>();
        t_shot.m_bulletPrefab = Resources.Load(p_bullet) as GameObject;
        UbhShotCtrl t_ctrl = p_go.AddComponent<UbhShotCtrl>();
        t_ctrl.m_loop = p_loop;
        // A single entry, followed by a 0.2 s delay before the controller moves on.
        t_ctrl.m_shotList.Add(new UbhShotCtrl.ShotInfo() { m_shotObj = t_shot, m_afterDelay = 0.2f });
        return t_ctrl;
    }

    /// <summary>Built inactive, so the fields are set before Awake, as a prefab's are.</summary>
    static GameObject Prefab(string p_name, Action<GameObject> p_build)
    {
        // No parent, so a prefab sits at the root of the world and not inside the scene.
        GameObject t_go = Make(p_name, null, false);
        p_build(t_go);
        t_go.SetActive(true);
        return t_go;
    }

    static GameObject Make(string p_name, GameObject p_parent, bool p_active = true)
    {
        GameObject t_go = new GameObject(p_name);
        if (p_parent != null) t_go.transform.parent = p_parent.transform;
        // The parent is assigned before activation. An active child of an inactive parent stays
        // inactive in the hierarchy until the parent is turned on.
        t_go.SetActive(p_active);
        return t_go;
    }

    static Text Label(string p_name, GameObject p_parent)
    {
        return Make(p_name, p_parent).AddComponent<Text>();
    }

    /// <summary>Runs one typed command (see the README) and the frames it takes.</summary>
    public static void Run(string p_line)
    {
        // Empty entries are dropped, so repeated spaces change nothing. A blank line yields no
        // words and returns without stepping. A missing argument throws IndexOutOfRangeException,
        // and text that is not a number throws FormatException from Parse.
        string[] a = p_line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        Player t_ship = PlayerManager.Instance.player;
        switch (a[0])
        {
            case "start":
                // Clicking start and then stepping a full second lets the start button's handler
                // and the level's first second run.
                Host.Click(UIMananger.Instance.bt_start);
                Host.Step(1f);
                break;
            case "key":
                // "key 1 0 0.5" sets the axes to 1 and 0, runs 0.5 s of frames, then sets them
                // back to 0 and 0, so no input is left held.
                Host.SetAxes(float.Parse(a[1]), float.Parse(a[2]));
                Host.Step(float.Parse(a[3]));
                Host.SetAxes(0, 0);
                break;
            case "touch":
            case "drag":
                // Both touch and drag leave the pointer down at (x, y). A touch runs one frame and
                // a drag one second. Only release lifts it.
                Host.SetMouse(true, new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0));
                Host.Step(a[0] == "touch" ? FRAME : 1f);
                break;
            case "release":
                // The pointer is lifted where it last was.
                Host.SetMouse(false, Input.mousePosition);
                Host.Step(FRAME);
                break;
            case "click":
            case "open":
                // Open passes true to Find and switches the found object on. Click passes false
                // and clicks the object.
                GameObject t_target = Host.Find(a[1], a[0] == "open");
                // An unknown name only prints a message, but the frame below is still stepped.
                if (t_target == null) Console.WriteLine("nothing here is named " + a[1]);
                else if (a[0] == "open") t_target.SetActive(true);
                else Host.Click(t_target);
                Host.Step(FRAME);
                break;
            case "hit":
                Hit(t_ship, a[1]);
                Host.Step(FRAME);
                break;
            case "drop":
                // The prop drops at (0, 5, 0). Enum.Parse matches the name case-sensitively and
                // throws on a name that is not a PropType.
                PropManager.Instance.CreateProp((PropType)Enum.Parse(typeof(PropType), a[1]), new Vector3(0, 5, 0));
                Host.Step(FRAME);
                break;
            case "gold":
                // Gold and progress only set values. They step no frame.
                LevelManager.Instance.get_gold_count += int.Parse(a[1]);
                break;
            case "progress":
                LevelManager.Instance.levelProgress = int.Parse(a[1]);
                break;
            case "win":
                // This counts as a win that does not go home: it unlocks the next level, saves,
                // and opens the results view.
                LevelManager.Instance.ExitLevel(true, false);
                Host.Step(FRAME);
                break;
            case "wait":
                Host.Step(float.Parse(a[1]));
                break;
            case "quit":
                // Program stops reading input after this command.
                Host.Broadcast("OnApplicationQuit");
                break;
            default:
                Console.WriteLine("unknown command: " + a[0]);
                break;
        }
    }

    /// <summary>An enemy, an enemy bullet, or a prop of a type touches the ship.</summary>
    static void Hit(Player p_ship, string p_what)
    {
        PropType t_type;
        // "EnemyBullet" is checked first, so it is never read as a prop or an enemy name.
        if (p_what == "EnemyBullet")
        {
            // The bullet comes from the pool at the ship's position. The trigger uses the child
            // named NAME_ENEMY_BULLET, because that child holds the collider.
            UbhBullet t_bullet = UbhObjectPool.instance.GetBullet(Resources.Load("Bullet/EnemyBullet") as GameObject, p_ship.transform.position);
            Host.Trigger(p_ship.gameObject, t_bullet.transform.Find(Player.NAME_ENEMY_BULLET).gameObject);
        }
        else if (Enum.TryParse(p_what, out t_type))
        {
            // Numeric text also parses, so "hit 2" creates the HuoLi_QiangHua prop.
            PropManager.Instance.CreateProp(t_type, p_ship.transform.position);
            // CreateProp returns nothing, so the new prop is found by type and by exact position
            // at the ship. First throws if nothing matches.
            Host.Trigger(p_ship.gameObject, Host.FindAll<Prop>().First(p => p.type == t_type && p.transform.position == p_ship.transform.position).gameObject);
        }
        else
        {
            // Any other word becomes an Enemy with that name. It touches the ship once and is then
            // destroyed.
            GameObject t_enemy = new GameObject(p_what);
            t_enemy.AddComponent<Enemy>();
            Host.Trigger(p_ship.gameObject, t_enemy);
            UnityEngine.Object.Destroy(t_enemy);
        }
    }

    /// <summary>What a player would see: the open views with their texts and toggles, the ship, the props and the gold.</summary>
    public static string Describe()
    {
        List<string> t_lines = new List<string>();
        Transform t_canvas = Host.Find("Canvas").transform;
        // Every direct child of the canvas counts as a view, and only the active ones are listed.
        foreach (Transform t_view in Enumerable.Range(0, t_canvas.childCount).Select(t_canvas.GetChild))
        {
            if (!t_view.gameObject.activeSelf) continue;
            // The list holds non-empty texts as name="text", toggles as name=on or name=off, and
            // every UGUIEventListener below the view as [name]. The view's own listener is left
            // out. For example, the revive view might read text_time="5" [bt_revive].
            IEnumerable<string> t_parts = Host.FindAll<Text>().Where(t => IsUnder(t.transform, t_view) && t.text != string.Empty).Select(t => t.name + "=\"" + t.text + "\"")
                .Concat(Host.FindAll<Toggle>().Where(t => IsUnder(t.transform, t_view)).Select(t => t.name + (t.isOn ? "=on" : "=off")))
                .Concat(Host.FindAll<UGUIEventListener>().Where(b => IsUnder(b.transform, t_view) && b.transform != t_view).Select(b => "[" + b.name + "]"));
            t_lines.Add("view " + t_view.name + " " + string.Join(" ", t_parts));
        }
        Player t_ship = PlayerManager.Instance.player;
        // The escort appears only when player_2 is set. Held props are listed in enum order,
        // followed by the count of Prop components found in the world.
        t_lines.Add(string.Format("ship {0}{1} props [{2}] on screen {3}", t_ship.transform.position, PlayerManager.Instance.player_2 ? " escort " + PlayerManager.Instance.player_2.transform.position : "",
            string.Join(",", Enum.GetValues(typeof(PropType)).Cast<PropType>().Where(PropManager.Instance.ContainProp)), Host.FindAll<Prop>().Count));
        // Gold is what this level has collected so far. Banked gold is the saved GOLD_COUNT.
        t_lines.Add(string.Format("level {0}{1} gold {2} banked gold {3} time x{4}", GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT,
            LevelManager.Instance.leveling ? " (playing)" : "", LevelManager.Instance.get_gold_count, GameDataManager.Instance.gameData.GOLD_COUNT, Time.timeScale));
        return string.Join(Environment.NewLine, t_lines);
    }

    static bool IsUnder(Transform p_child, Transform p_parent)
    {
        // Walks up from the child through its parents. A transform counts as under itself, which
        // is why Describe filters out the view's own listener.
        for (Transform t = p_child; t != null; t = t.parent)
        {
            if (t == p_parent) return true;
        }
        return false;
    }
}
