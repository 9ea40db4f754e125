// The engine host's part: the build list, each scene's objects, components and inspector values
// made in code (engine scenes are not written as files; art is blank placeholders), the frame loop,
// and the player's clicks and the physics engine's reports, one command a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Boot has already run a few frames before the first command is read; the loop ends when
    /// standard input is closed, since ReadLine then returns null.
    /// </summary>
    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    /// <summary>Loads the loader scene; from there the game opens its arena.</summary>
    public static void Boot()
    {
        // Clearing first lets Boot run again, such as after Engine.Reset, without adding a second
        // copy of every scene. Index 0 must stay the loader, because it is the scene loaded below.
        SceneManager.buildList.Clear();
        SceneManager.buildList.Add(("Loader", Loader));
        for (int i = 1; i <= 3; i++)
        {
            // All three arenas are built by the same Arena method, at indexes 1 to 3, so they
            // differ only in name. This count matches the three SceneBtn buttons and the three
            // entries of scenePrice and sceneUnlockImfor.
            SceneManager.buildList.Add(("Arena" + i, Arena));
        }
        // LoadScene only marks index 0 as pending; Engine.Step builds that scene at the end of the
        // next frame.
        SceneManager.LoadScene(0);
        // 0.1 seconds at Engine.frameTime 0.02 rounds to 5 frames. The first builds and awakens
        // the loader, and the next four run its Start and Update calls.
        Engine.Run(0.1f);
    }

    public static void Do(string line)
    {
        // The line splits into at most three words, and the third keeps the rest of the line
        // whole: 'type X hello world' sets the text 'hello world'. Trim and RemoveEmptyEntries let
        // extra spaces pass.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // Only ArgumentException is caught, which is what Find throws for a path that names no
        // object; its message is printed and the loop goes on.
        try
        {
            // A blank line has no words, so it maps to the empty case, which returns without
            // running a frame.
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    return;
                case "click":
                    // Engine.Click does nothing for an object without an active, enabled Button,
                    // but the frame below still runs.
                    Engine.Click(Find(words[1]));
                    break;
                case "type":
                    // Setting the text and then raising onEndEdit acts as the user finishing an
                    // edit. For the Name field this reaches InputFieldName.SetUserName through the
                    // listener added in Arena.
                    InputField field = Find(words[1]).GetComponent<InputField>();
                    // 'type path' with no text clears the field.
                    field.text = words.Length > 2 ? words[2] : "";
                    field.onEndEdit.Invoke(field.text);
                    break;
                case "wait":
                    // 'wait 1' runs 1 / 0.02 = 50 frames; the return skips the extra frame that
                    // the other commands get.
                    Engine.Run(Number(words[1]));
                    return;
                case "hit":
                    // Each object gets OnCollisionEnter, told about the other. PlayerUserMove
                    // stores a robot that touches it as collisionGO, and GameOver later names it
                    // as the killer.
                    Engine.Collide(Find(words[1]), Find(words[2]));
                    break;
                case "fall":
                    // The trigger is the Wall root's collider. PlayerUserMove compares it with
                    // PlayerManager.wall, which Arena sets to that same object, so 'fall Human'
                    // during a match removes the human and calls GameOver.
                    Engine.TriggerExit(Find(words[1]), Find("Wall").GetComponent<Collider>());
                    break;
                case "hold":
                    // Both values are static and stay as set until release. hold and release run
                    // no frame themselves, so their effect shows only in frames run by a later
                    // command.
                    Input.held = true;
                    // The pointer is given in screen pixels. PlayerUserMove pushes toward its
                    // offset from the screen centre, with screen y as the ring's z.
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    return;
                case "release":
                    Input.held = false;
                    return;
                case "show":
                    // Without a path, the active scene's name comes first, then the skybox's name
                    // (empty when none is set), then every root.
                    if (words.Length == 1)
                    {
                        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + ", skybox: " + RenderSettings.skybox?.name);
                    }
                    // With a path, only that object's subtree is printed; an unknown path throws,
                    // and the catch below prints the message.
                    foreach (GameObject g in words.Length == 1 ? Engine.Roots() : new[] { Find(words[1]) })
                    {
                        Show(g, "");
                    }
                    return;
                default:
                    // Unknown commands return before the frame step, so they change nothing.
                    Console.WriteLine("unknown command: " + words[0]);
                    return;
            }
            // A scene that the command loads gets its first frame too.
            if (Engine.Step())
            {
                // The frame that loads a scene builds and awakens it only after every Update has
                // run. Without this second step, the new scene's Start would wait for the next
                // command.
                Engine.Step();
            }
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// InvariantCulture makes '0.5' parse the same under any system locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Engine.Find gives null for an unknown root or path, and the throw turns that into the
    /// ArgumentException that Do reports. The first root with a matching name wins, so repeated
    /// names such as Btn_GetReward or Buttons need their parent in the path.
    /// </summary>
    static GameObject Find(string path) { return Engine.Find(path) ?? throw new ArgumentException("no object " + path); }

    /// <summary>
    /// Prints one line per object: its name, then what its components show. An inactive object
    /// returns before its children, so a hidden panel's whole subtree is left out.
    /// </summary>
    static void Show(GameObject g, string indent)
    {
        if (!g.activeSelf)
        {
            return;
        }
        string seen = "";
        foreach (Component c in g.GetComponents<Component>())
        {
            // Alpha and fill are printed only below 1, so a fading text or draining image stands
            // out while full ones stay short.
            if (c is Text text) seen += " \"" + text.text + "\"" + (text.color.a < 1 ? " alpha " + text.color.a.ToString("0.00") : "");
            if (c is Image image) seen += (image.sprite == null ? "" : " sprite " + image.sprite.name) + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00") : "");
            if (c is Button button && !button.enabled) seen += " [disabled]";
            if (c is InputField field) seen += " [" + field.text + "]";
            // Because of the else, a component already printed as a SpriteRenderer is not printed
            // again by the Renderer branch.
            if (c is SpriteRenderer sprite) seen += " sprite " + sprite.sprite?.name + " " + sprite.color;
            else if (c is Renderer renderer) seen += " " + renderer.material.color + " " + renderer.material.mainTexture?.name;
            if (c is Animator animator && animator.lastTrigger != null) seen += " trigger " + animator.lastTrigger;
            if (c is Player) seen += " at " + g.transform.position + " mass " + g.GetComponent<Rigidbody>()?.mass.ToString("0.00");
        }
        // Players always show their scale; other objects show it only when their x scale is not 1.
        if (g.GetComponent<Player>() != null || g.transform.localScale.x != 1) seen += " scale " + g.transform.localScale.x.ToString("0.00");
        Console.WriteLine(indent + g.name + seen);
        for (int i = 0; i < g.transform.childCount; i++)
        {
            Show(g.transform.GetChild(i).gameObject, indent + "  ");
        }
    }

    /// <summary>
    /// A null parent makes a root, which Engine.Find starts from and which a scene load destroys.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        return g;
    }

    /// <summary>
    /// Returns its argument so it can wrap an Obj call. An inactive object is skipped when the
    /// scene is activated, so its behaviours get no Awake until something shows it.
    /// </summary>
    static GameObject Hidden(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static Sprite Art(string name) { return new Sprite { name = name }; }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Engine.Click runs onClick, so clicking this object's path calls the given action.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, Action onClick)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<Image>();
        g.AddComponent<Button>().onClick.AddListener(onClick);
        return g;
    }

    /// <summary>A button whose click goes to a component of its own.</summary>
    static T Btn<T>(string name, GameObject parent, Action<T> onClick) where T : Component, new()
    {
        // The local must be assigned before the lambda can capture it. The lambda reads it only on
        // a click, and by then it holds the component added on the next line.
        T handler = null;
        handler = Btn(name, parent, () => onClick(handler)).AddComponent<T>();
        return handler;
    }

    /// <summary>
    /// Every inspector value here is set before any Awake runs. Engine.Activate does nothing while
    /// a scene is being built, and Step activates the new roots only after the build method
    /// returns. Each build method here relies on that.
    /// </summary>
    static void Loader()
    {
        GameObject loader = Obj("Loader");
        SceneManagerSelf scenes = loader.AddComponent<SceneManagerSelf>();
        scenes.defultTxtChinese = "一起来玩陀螺吧！";
        scenes.defultTxtEnglish = "Come and spin tops with me!";
        scenes.defultTxtJapanese = "一緒にコマで遊ぼう！";
        scenes.ShareUrl = "https://example.com/share?text=";
        scenes.RateUrl = "https://example.com/rate";
        DataManager data = loader.AddComponent<DataManager>();
        // Two tops bought with coins, two unlocked by level, two by wins.
        data.targetData = new[] { 0, 300, 2, 4, 1, 3 };
        // One price per arena, in build order after the loader; the first arena costs 0 and is the
        // one marked unlocked below.
        data.scenePrice = new[] { 0, 500, 1000 };
        // One entry per coin-bought top, Top0 and Top1; Top0 has price 0 and starts bought.
        data.buyInforArray = new[] { 1, 0 };
        // One flag per arena, three in all, matching scenePrice and the three arenas in the build
        // list.
        data.sceneUnlockImfor = new[] { 1, 0, 0 };
    }

    /// <summary>
    /// Every top starts with a kinematic Rigidbody, which Engine.Step does not move by its
    /// velocity; Line starts hidden, with its ParticleSystem below it.
    /// </summary>
    static GameObject Top(string name, string tag, Vector3 position)
    {
        GameObject top = Obj(name, null, tag);
        top.transform.position = position;
        top.AddComponent<Rigidbody>().isKinematic = true;
        top.AddComponent<Collider>();
        Obj("NamePos", top).transform.localPosition = new Vector3(0, 1, 1);
        Obj("FlagPos", top).transform.localPosition = new Vector3(-1, 1, 1);
        Obj("Particle", Hidden(Obj("Line", top))).AddComponent<ParticleSystem>();
        return top;
    }

    static void Arena()
    {
        // Prefabs sit under an inactive holder, so they never run by themselves.
        GameObject prefabs = Hidden(Obj("Prefabs"));
        // Spinner holds an Animator, a SpriteRenderer child and a Renderer at Group01/Down;
        // PlayerManager receives it as spinnerPrefab.
        GameObject spinner = Obj("Spinner", prefabs);
        spinner.AddComponent<Animator>();
        Obj("Sprite", spinner).AddComponent<SpriteRenderer>();
        Obj("Down", Obj("Group01", spinner)).AddComponent<Renderer>();
        GameObject effect = Obj("CollisionEffect", prefabs);
        effect.AddComponent<ParticleSystem>();
        GameObject label = Obj("Label", prefabs);
        label.AddComponent<UIFollowTarget>();
        Hidden(Obj("Flag", Label("Name", label).gameObject)).AddComponent<Image>();

        GameObject camera = Obj("Main Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0, 20, -20);
        camera.AddComponent<Camera>();
        // MoveToTarget tweens the camera from (0, 20, -20) to the human's position plus offset.
        // With the human at (0, 0, -6), that is (0, 10, -14), reached after tweenTime 2 seconds,
        // or 100 frames. From then on, LateUpdate keeps this offset.
        camera.AddComponent<CameraFollowTarget>().offset = new Vector3(0, 10, -8);

        GameObject map = Obj("Map");
        MapManager mapManager = map.AddComponent<MapManager>();
        mapManager.ring = map.AddComponent<Renderer>();
        mapManager.RingTexture = new[] { new Texture { name = "RingTexture1" }, new Texture { name = "RingTexture2" } };
        mapManager.skyBoxs = new[] { new Material { name = "Skybox1" }, new Material { name = "Skybox2" } };
        mapManager.colorChangeTime = 2;

        GameObject ringObject = Obj("Ring");
        Obj("Base", ringObject).AddComponent<Renderer>();
        Ring ring = ringObject.AddComponent<Ring>();
        ring.RingColors = new[] { new Color(1, 0.5f, 0), new Color(0.5f, 0, 1) };
        ring.borderColors = new[] { Color.white, new Color(1, 1, 0) };
        ring.borderSprites = new[] { Obj("Border", ringObject).AddComponent<SpriteRenderer>() };

        // Wall's collider is the trigger that the fall command passes, and the same object becomes
        // PlayerManager.wall below.
        GameObject wall = Obj("Wall");
        wall.AddComponent<Collider>();
        Obj("Ground", null, Const.GroundTag).AddComponent<Collider>();
        GameObject car = Obj("Car");
        car.AddComponent<Animator>();
        car.AddComponent<CarAnim>();

        // The human starts 6 units toward -z, and the three robots sit 6 units out on the other
        // sides. Each robot has a NavMeshAgent that Engine.Step moves straight toward its
        // destination.
        Top("Human", Const.HumanTag, new Vector3(0, 0, -6)).AddComponent<PlayerUserMove>().playerType = PlayerType.UserMove;
        Vector3[] robotPositions = { new Vector3(6, 0, 0), new Vector3(0, 0, 6), new Vector3(-6, 0, 0) };
        for (int i = 0; i < 3; i++)
        {
            GameObject robot = Top("Robot" + (i + 1), Const.RobotTag, robotPositions[i]);
            PlayerAutoMove autoMove = robot.AddComponent<PlayerAutoMove>();
            autoMove.playerType = PlayerType.AutoMove;
            autoMove.nav = robot.AddComponent<NavMeshAgent>();
        }

        GameObject center = Obj("RingCenter");
        PlayerManager players = Obj("PlayerManager").AddComponent<PlayerManager>();
        // The list starts empty here. GameOver ranks a fallen human one below the players still
        // listed: with two left, rank 3.
        players.playerList = new List<GameObject>();
        players.spinnerPrefab = spinner;
        players.flags = new List<Sprite> { Art("Flag1"), Art("Flag2"), Art("Flag3"), Art("Flag4") };
        players.spinnerDownColors = new List<Color> { Color.red, Color.green, Color.blue, new Color(1, 1, 0), new Color(1, 0, 1), new Color(0, 1, 1) };
        players.randomPos = new List<Transform>();
        // RandomPos points are children of RingCenter, which stays at the origin, so their world
        // positions equal these local ones.
        foreach (Vector3 position in new[] { new Vector3(4, 0, 4), new Vector3(-4, 0, 4), new Vector3(4, 0, -4), new Vector3(-4, 0, -4) })
        {
            GameObject point = Obj("RandomPos", center);
            point.transform.localPosition = position;
            players.randomPos.Add(point.transform);
        }
        // A revive also moves the human back here, to (0, 0, 0).
        players.RingCenter = center.transform;
        players.initForce = 5;
        players.enermyForce = 300;
        players.selfForce = 100;
        players.m_addScale = 0.1f;
        players.m_addMass = 0.2f;
        players.wall = wall;
        players.collisionEffect = effect;

        // UIEvent's Start must run before GameManager's, so the canvas comes first.
        GameObject canvas = Obj("Canvas");
        // Engine.Step calls Start in the order components were added, and GameManager's is added
        // last, at the end of Arena.
        UIEvent ui = canvas.AddComponent<UIEvent>();

        GameObject start = Obj("StartPanel", canvas);
        ui.startPanel = start;
        GameObject box = Obj("BtnBox", start);
        ui.btnBox = box;
        // The lambda looks up GameManager only when clicked, since its object is created at the
        // end of Arena. A method group such as ui.ShowShopPanel is instead bound to ui right here.
        Btn("Start", box, () => Singleton<GameManager>.Instance.OnStartBtnClick());
        Btn("Shop", box, ui.ShowShopPanel);
        ButtonSetting settingButton = Btn<ButtonSetting>("Setting", box, b => b.DisPlay());
        Btn("Share", box, ui.OnShareButtonClick);
        Btn("Rate", box, ui.OnRateButtonClick);
        Btn("Rank", box, ui.OnRankButtonClick);
        Btn("TestAdd", box, ui.TestAdd);
        Btn<MovieTest>("Movie", box, b => b.OnClick());
        ui.coinTxt = Label("Coin", start);
        ui.winTxt = Label("Win", start);
        ui.levelTxt = Label("Level", start);
        GameObject nameField = Obj("Name", start);
        // The listener looks up InputFieldName at each end of edit, because that component is
        // added on the next line.
        nameField.AddComponent<InputField>().onEndEdit.AddListener(text => nameField.GetComponent<InputFieldName>().SetUserName());
        nameField.AddComponent<InputFieldName>();
        Text title = Label("Title", start);
        title.gameObject.AddComponent<TextSpacing>()._textSpacing = 4;
        title.gameObject.AddComponent<LocalizationText>().key = "Title";

        // The game panel, AddScore, the guide box and the game-over, shop, message and setting
        // panels all start hidden, so they get no Awake until shown.
        GameObject game = Hidden(Obj("GamePanel", canvas));
        ui.gamePanel = game;
        ui.killNum = Label("KillNum", game, "0");
        ui.addScore = Label("AddScore", game);
        Hidden(ui.addScore.gameObject);
        GameObject guide = Obj("Guide", game);
        Gaide gaide = guide.AddComponent<Gaide>();
        gaide.box = Hidden(Obj("Box", guide)).transform;
        gaide.hand = Obj("Hand", gaide.box.gameObject).transform;

        GameObject over = Hidden(Obj("GameOverPanel", canvas));
        ui.gameOverPanel = over;
        PanelGameOver panelOver = over.AddComponent<PanelGameOver>();
        panelOver.titleText = Label("Title", over);
        panelOver.rankText = Label("Rank", over);
        panelOver.killCountText = Label("KillCount", over);
        panelOver.killBox = Obj("KillBox", over);
        panelOver.killerText = Label("Killer", panelOver.killBox);
        panelOver.addCoinTxt = Label("AddCoin", over);
        panelOver.winBox = Obj("WinBox", over);
        // Two buttons are named Btn_GetReward. This one, under WinBox, asks for AddCoin and is
        // kept as ui.getRewardBtn, which GetReward hides after paying; the LoseBox one asks for
        // Revive. Advertisement.Show as defined here reports Finished at once, so the reward is
        // given within the click.
        ui.getRewardBtn = Btn("Btn_GetReward", panelOver.winBox, () => Singleton<GameManager>.Instance.ShowRewardedVideo(RewardType.AddCoin));
        // Continue, No Thanks and Restart all call the same OnContinueButtonClick.
        Btn("Btn_Continue", panelOver.winBox, panelOver.OnContinueButtonClick);
        panelOver.loseBox = Obj("LoseBox", over);
        Btn("Btn_GetReward", panelOver.loseBox, () => Singleton<GameManager>.Instance.ShowRewardedVideo(RewardType.Revive));
        Btn("Btn_NoThanks", panelOver.loseBox, panelOver.OnContinueButtonClick);
        Btn("Btn_Restart", panelOver.loseBox, panelOver.OnContinueButtonClick);

        GameObject shop = Hidden(Obj("ShopPanel", canvas));
        ui.shopPanel = shop;
        PanelShop panelShop = shop.AddComponent<PanelShop>();
        Btn("BtnSpinner", shop, panelShop.OnSpinnerBtnClick);
        Btn("BtnScene", shop, panelShop.OnSceneClick);
        Btn("Close", shop, ui.HideShopPanel);
        GameObject tops = Obj("Buttons", Obj("Spinners", shop));
        ui.spinnerBtnParent = tops.transform;
        // Order matters: it pairs with DataManager.targetData by index, and the coin, level and
        // win groups below slice it two buttons at a time.
        ButtonType[] types = { ButtonType.BuyButton, ButtonType.BuyButton, ButtonType.levelButton, ButtonType.levelButton, ButtonType.winCountButton, ButtonType.winCountButton };
        List<GameObject> topButtons = new List<GameObject>();
        for (int i = 0; i < types.Length; i++)
        {
            SpinnerBtn top = Btn<SpinnerBtn>("Top" + i, tops, b => b.OnClick());
            top.buttonType = types[i];
            Obj("Image", top.gameObject).AddComponent<Image>();
            Obj("Mask", top.gameObject).AddComponent<Image>();
            Label("Price", top.gameObject);
            Obj("green", top.gameObject);
            topButtons.Add(top.gameObject);
        }
        // GetRange(0, 2), (2, 2) and (4, 2) take Top0-Top1, Top2-Top3 and Top4-Top5, which must
        // have the matching button types.
        ui.coinSpinners = topButtons.GetRange(0, 2).ToArray();
        ui.levelSpinners = topButtons.GetRange(2, 2).ToArray();
        ui.winSpinners = topButtons.GetRange(4, 2).ToArray();
        panelShop.spinnerUnlockTxt = Label("Text", Obj("SpinnerCount", shop)).gameObject;
        // A second object named Buttons, under Scenes, so click paths need
        // ShopPanel/Spinners/Buttons or ShopPanel/Scenes/Buttons.
        GameObject arenas = Obj("Buttons", Obj("Scenes", shop));
        ui.sceneBtnParent = arenas.transform;
        for (int i = 1; i <= 3; i++)
        {
            SceneBtn arena = Btn<SceneBtn>("Arena" + i, arenas, b => b.LoadScene());
            Obj("mask", arena.gameObject);
            Label("Text", Btn("BuyBtn", arena.gameObject, arena.BuyScene));
        }
        panelShop.sceneUnlockTxt = Label("Text", Obj("SceneCount", shop)).gameObject;
        panelShop.messageBox = Hidden(Obj("MessageBox", shop));
        GameObject message = Obj("Message", panelShop.messageBox);
        Obj("Image", Obj("MsgImg", message)).AddComponent<Image>();
        Label("TxtCplt", message);
        Label("TxtCrtAndCplt", message);
        // Btn_Buy and Btn_Try each appear twice, inside BuyAndTry and directly under Message, with
        // the same actions; the click path picks one.
        GameObject buyAndTry = Obj("BuyAndTry", message);
        Label("Text", Btn("Btn_Buy", buyAndTry, panelShop.BuySpinner));
        Btn("Btn_Try", buyAndTry, panelShop.TrySpinner);
        Label("Text", Btn("Btn_Buy", message, panelShop.BuySpinner));
        Btn("Btn_Try", message, panelShop.TrySpinner);
        Btn("Close", message, panelShop.HideMessageBox);

        GameObject settingPanel = Hidden(Obj("SettingPanel", canvas));
        // The ButtonSetting made on the start panel gets its panel here, once that panel exists.
        settingButton.settingPanel = settingPanel;
        PanelSetting panelSetting = settingPanel.AddComponent<PanelSetting>();
        Btn<ButtonShake>("Shake", settingPanel, b => b.OnClick()).sprites = new[] { Art("ShakeOff"), Art("ShakeOn") };
        Btn("Close", settingPanel, panelSetting.hide);

        Obj("UIFollow", canvas).AddComponent<UIFollowManager>().UIElementPrefab = label;

        Obj("GameManager").AddComponent<GameManager>();
        Obj("RandomName").AddComponent<RandomName>();
    }
}
