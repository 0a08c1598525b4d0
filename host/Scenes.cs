// The host's scenes: it does the engine's part of building them (the engine's scene files are not
// part of the project). The art is blank: objects with a sprite renderer and a box collider,
// tagged and layered as the scripts that meet them expect. Names and tags are the game's own
// encoded literals.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const int BricksLayer = 8, PlayerLayer = 9, BombLayer = 10;
    public const float Cell = 0.4f;

    static string D(string encoded) => EncryptManager.getInstance().decode(encoded);

    public static void Register(string dataPath)
    {
        Application.dataPath = dataPath;
        Directory.CreateDirectory(dataPath + D("TSMIFAAeKQAaA0A="));
        LayerMask.layerNames[BricksLayer] = D("IB0EAQ4=");
        // The layer matrix: the player walks through the bricks once they are on their layer.
        Physics.IgnoreLayerCollision(PlayerLayer, BricksLayer);
        SceneManager.Register(D("Lw4EDCITAAQ="), Game);
        SceneManager.Register("editor", Editor);
        SceneManager.Register("nav", Nav);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.position = new Vector3(x, y, 0);
        if (tag != null) g.tag = tag;
        return g;
    }

    static GameObject Art(string name, GameObject parent, float x = 0, float y = 0, string tag = null, float size = 0, bool trigger = false, float lift = 0)
    {
        GameObject g = Make(name, parent, x, y, tag);
        g.AddComponent<SpriteRenderer>();
        if (size > 0)
        {
            var box = g.AddComponent<BoxCollider>();
            box.size = new Vector3(size, size, 1);
            box.center = new Vector3(0, -lift, 0);
            box.isTrigger = trigger;
        }
        return g;
    }

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
    public static Vector3 CellPosition(int i, int j) => new Vector3(j * Cell, -i * Cell, 0);

    /// <summary>Season art: per index of DrawMap's arrays, B the base tile, b a brick, w a wall, f a
    /// floor tile; the lift is how far DrawMap raises that item, which its collider undoes.</summary>
    static GameObject[] Season(GameObject holder, string kinds, float[] lifts)
    {
        var art = new GameObject[kinds.Length];
        for (int k = 0; k < kinds.Length; k++)
        {
            char kind = kinds[k];
            string tag = kind == 'B' ? D("AA4OCQIAAhQABg==") : kind == 'b' ? D("CxsIDwgTHQ==") : kind == 'w' ? D("FwEJBxYGHw4X") : null;
            art[k] = Art("art " + k, holder, tag: tag, size: kind == 'f' ? 0 : Cell, trigger: kind == 'B', lift: lifts[k]);
            if (kind == 'b' || kind == 'w') Add<ItemMapClassic>(art[k]).index = kind == 'b' ? 2 : 1;
        }
        return art;
    }

    static GameObject Player(GameObject parent, GameObject bomb, float x, float y)
    {
        GameObject p = Art(D("MgMMGwAA"), parent, x, y, D("MgMMGwAA"), 0.3f);
        p.layer = PlayerLayer;
        Add<Animator>(p);
        GameObject pos = Art("posBoom", p, x, y, size: 0.05f, trigger: true);
        GameObject shield = Art("shield", p, x, y);
        Add<Rotate>(shield).speed = 3;
        shield.SetActive(false);
        var pc = Add<PlayerControler>(p);
        pc.boom = bomb;
        pc.posBoom = Add<PosBoom>(pos);
        pc.shield = shield;
        pc.layerBomb = 1 << BombLayer;
        pc.clipTriggerItemBonus = new AudioClip { length = 0.3f };
        pc.soundPutBomb = new AudioClip { length = 0.3f };
        pc.soundDie = new AudioClip { length = 1f };
        return p;
    }

    static GameObject Enemy(GameObject parent, float x, float y)
    {
        GameObject e = Art(D("JwEIDxw="), parent, x, y, D("JwEIDxw="), 0.3f, true);
        var move = Add<MoveEnemy>(e);
        move.speed = 0.6f;
        move.posEnemy = Add<PosEnemy>(Art("posEnemy", e, x, y, size: 0.05f, trigger: true));
        return e;
    }

    static UILabel Label(string name, GameObject parent) => Add<UILabel>(Make(name, parent));

    /// <summary>The game: the board drawn by DrawMap, the player, an enemy, a door, the bonus
    /// items, the shop, the controls, the camera, the health bar, the music and the ads.</summary>
    static void Game()
    {
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        GameObject Blast(string name)
        {
            GameObject b = Art(name, prefabs, tag: D("DAcMDA0QAgw="), size: 0.3f, trigger: true);
            Add<nhanhbom>(b);
            Add<DestroyByTime>(b).time = 0.5f;
            return b;
        }
        GameObject bomb = Art("bomb", prefabs, size: 0.3f, trigger: true);
        bomb.layer = BombLayer;
        var boom = Add<BoomPlayer>(bomb);
        boom.lifeTime = 2;
        boom.nhanhBom = Blast("blast");
        boom.nhanhBom2 = Blast("blast end");
        boom.clip = new AudioClip { length = 0.5f };
        // The explosion clip ends half a second after BomNo starts it.
        Add<Animator>(bomb).events.Add((D("MRsMFgAwAg4D"), 1, 0.5f, nameof(BoomPlayer.DestroyObj)));

        GameObject map = Make(D("Lw4d"));
        var draw = Add<DrawMap>(map);
        draw.bg1 = Art("bg", prefabs);
        draw.listItemSeasion1 = Season(prefabs, "bbbbbwwwwfffBw", new[] { 0, 0, .1f, .1f, .1f, .2f, .1f, .1f, .1f, 0, 0, 0, 0, 0 });
        draw.listItemSeasion2 = Season(prefabs, "Bbwwwwwwww", new[] { 0, .05f, .145f, .145f, .135f, 0, 0, .05f, .125f, .125f });
        draw.listItemSeasion3 = Season(prefabs, "Bbbwwwww", new[] { 0, .05f, .05f, .05f, 0, 0, .05f, 0 });
        draw.listItemSeasion4 = Season(prefabs, "Bbwwwwff", new[] { 0, .05f, .05f, .05f, 0, 0, 0, 0 });
        var mapScript = Add<Map>(map);
        mapScript.player = Player(prefabs, bomb, 0, 0);
        mapScript.enemy = Enemy(prefabs, 0, 0);
        Make(D("IA4OCQIAAhQABg=="));
        Add<GameScreenControl>(Make("screen")).totalTime = 300;
        Add<GameMananger>(Make("game"));
        GameObject sound = Make("sound");
        Add<AudioSource>(sound);
        Add<SoundGameManager>(sound);

        Vector3 start = CellPosition(1, 1);
        GameObject player = Player(null, bomb, start.x, start.y);
        Vector3 at = CellPosition(9, 23);
        Enemy(null, at.x, at.y);
        at = CellPosition(5, 1);
        var door = Add<Door>(Art("door", null, at.x, at.y, D("JgACEA=="), 0.3f, true));
        door.posI = 5;
        door.posJ = 1;
        for (int index = 1; index <= 6; index++)
        {
            at = CellPosition(3, index + 1);
            GameObject item = Art("bonus " + index, null, at.x, at.y, D("CxsIDwcdAxQd"), 0.3f, true);
            Add<ItemBonus>(item).index = index;
            if (index == 1) Add<RotateObj>(item);
        }

        GameObject stick = Art(D("CAAU"), null);
        var button = Add<GUITexture>(Make("bomb button"));
        button.pixelInset = new Rect(10, 10, 100, 100);
        Add<ButtonBoom>(button.gameObject);

        GameObject shopRoot = Make("shop manager");
        var shop = Add<ShopManager>(shopRoot);
        shop.shop = Make("shop", shopRoot);
        shop.joyStick = stick;
        shop.fade = Make("fade", shopRoot);
        shop.bgNotification = Make("notification", shopRoot);
        Add<TweenAlpha>(shop.bgNotification);
        shop.lblNotification = Label("notification text", shop.bgNotification);
        shop.btnRemoteBomb = Make("remote button", shopRoot);
        shop.lblTotalCoin = Label("coins", shopRoot);
        shop.lblTotalCoinInShop = Label("coins in shop", shop.shop);
        shop.listLblItem = new List<UILabel>();
        for (int k = 0; k < 7; k++) shop.listLblItem.Add(Label("price " + k, shop.shop));
        foreach (GameObject hidden in new[] { shop.shop, shop.fade, shop.btnRemoteBomb }) hidden.SetActive(false);

        GameObject cam = Make("camera", tag: "MainCamera");
        cam.transform.position = new Vector3(start.x, -2, -10);
        Add<Camera>(cam).orthographicSize = 2.5f;
        Add<FollowPlayer>(cam).player = player.transform;

        GameObject bar = Make("health bar");
        var health = Add<HealthBar>(bar);
        health.healthBar = Add<Image>(Make("fill", bar));
        GameObject label = Make("health label", bar);
        Add<MeshRenderer>(label);
        health.lblHealth = Add<TextMesh>(label);
        health.imgHealthBar = Art("bar image", bar);

        GameObject music = Make("music");
        Add<AudioSource>(music);
        Add<BackgroundMusic>(music);
        var ads = Add<ShowAdmob>(Make("ads"));
        ads.adUnitID = "banner-unit";
        ads.interUnitID = "interstitial-unit";
    }

    /// <summary>The map editor: its camera holds InitUserMap; tiles are half a unit apart.</summary>
    static void Editor()
    {
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        Make(D("Lw4d"));
        GameObject cam = Make("camera", tag: "MainCamera");
        cam.transform.position = new Vector3(-2.5f, 5.5f, -10);
        Add<Camera>(cam).orthographicSize = 5.2f;
        var editor = Add<InitUserMap>(cam);
        editor.background = Art("tile", prefabs, tag: D("AA4OCQIAAhQABg=="), size: 0.5f);
        editor.itemUndestroy = Art("wall", prefabs, tag: D("CxsIDwgTHQ=="), size: 0.5f);
        editor.textfield = Add<InputField>(Make("level number"));
        editor.popUp = Make("popup");
        editor.popUp.SetActive(false);
        editor.btnSave = Make("save button");
        editor.btnReset = Make("reset button");
    }

    /// <summary>TestNavMeshAgent2's scene: a camera, the ground and an agent.</summary>
    static void Nav()
    {
        GameObject cam = Make("camera", tag: "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam);
        Add<BoxCollider>(Make("ground", tag: D("JR0CFwsW"))).size = new Vector3(20, 20, 1);
        GameObject agent = Make("agent");
        Add<NavMeshAgent>(agent);
        Add<TestNavMeshAgent2>(agent);
    }
}
