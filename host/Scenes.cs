// The Loading and Main scenes, built as Unity would load them from the project's scene files:
// each scripted object named after its script, each serialized field filled with an object named
// after the field, the children the scripts find by name, and the prefabs under an inactive holder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The prize prefabs, in the order of the server's goods list (ids 1..20).</summary>
    public static readonly string[] ThreeObject = Enumerable.Range(1, 13).Select(i => "goods" + i).ToArray();
    public static readonly string[] FourObject = { "coin1", "coin2" };
    public static readonly string[] TwoObject = { "钢笔", "套袖", "红包" };
    public static readonly string[] OneObject = { "宝箱" };
    public static IEnumerable<string> GoodsNames => ThreeObject.Concat(FourObject).Concat(TwoObject).Concat(OneObject);

    static readonly Assembly Game = typeof(GameMain).Assembly;

    /// <summary>Lengths of the sprite arrays, as the lookups index them (default 4).</summary>
    static readonly Dictionary<string, int> SpriteArrayLength = new Dictionary<string, int>
    {
        ["SpriteView.icon_sign_spr"] = 3,   // ring, red, superred
        ["SpriteView.bg_sign"] = 2,         // day, seventh day
        ["SpriteView.mask_sign"] = 2,
        ["SpriteView.btn_task"] = 3,        // task status 0, 1, 2
        ["SpriteView.icon_task"] = 2,       // coins, red packet
        ["SpriteView.icon_get_spr"] = 2,    // ring, red
        ["SpriteView.icon_music_btn"] = 2,  // on, off
        ["SpriteView.pointer_turn"] = 2,    // idle, turning
        ["SpriteView.tips_turn"] = 2,
        ["SpriteView.btn_turn"] = 2,
        ["SignView.sign_bg_arr"] = 2,
        ["TXLogItem.iconArr"] = 3,          // withdrawal status 0, 1, 2
    };

    /// <summary>What a GameObject field's object needs beyond a plain child: components,
    /// children, or being a prefab (under the inactive holder).</summary>
    class Spec
    {
        public bool Prefab;
        public Type[] Components = Type.EmptyTypes;
        public Action<GameObject> Build;
    }

    static readonly Dictionary<string, Spec> Specs = new Dictionary<string, Spec>
    {
        ["MainUiView.right_btn"] = new Spec { Prefab = true, Components = new[] { typeof(Image), typeof(PlayerMoveButton), typeof(PlayerMove) } },
        ["MainUiView.left_btn"] = new Spec { Prefab = true, Components = new[] { typeof(Image), typeof(PlayerMoveButton), typeof(PlayerMove) } },
        ["MainUiView.tip_item"] = new Spec { Prefab = true, Components = new[] { typeof(CanvasGroup) }, Build = go => Child("TipText", go, typeof(Text)) },
        ["MainUiView.guide_sphere"] = new Spec { Prefab = true, Components = new[] { typeof(Rigidbody), typeof(GuideSphere) } },
        ["MainUiView.tip_item_box"] = new Spec(),
        ["MoneyUiView.Coin"] = new Spec { Prefab = true, Components = new[] { typeof(Image) } },
        ["TaskView.taskItem"] = new Spec { Prefab = true, Components = new[] { typeof(TaskItem) } },
        ["TaskItem.des"] = new Spec { Components = new[] { typeof(Text) } },
        ["TaskItem.award_num"] = new Spec { Components = new[] { typeof(Text) } },
        ["TaskItem.slider_text"] = new Spec { Components = new[] { typeof(Text) } },
        ["TaskItem.icon"] = new Spec { Components = new[] { typeof(Image) } },
        ["TaskItem.button"] = new Spec { Components = new[] { typeof(Image), typeof(Button) } },
        ["ExhibitionView.content"] = new Spec { Components = new[] { typeof(HorizontalLayoutGroup) } },
        ["ExhibitionView.page_item"] = new Spec { Prefab = true, Build = go => Size(go, 600, 800) },
        ["ExhibitionView.goods_item"] = new Spec { Prefab = true, Components = new[] { typeof(Image), typeof(Button), typeof(ExhibitionItem) } },
        ["ExhibitionItem.reward_icon"] = new Spec { Components = new[] { typeof(Image) } },
        ["ExhibitionItem.reward_icon_mask"] = new Spec { Components = new[] { typeof(Image) } },
        ["ExhibitionItem.reward_red"] = new Spec { Components = new[] { typeof(Image) } },
        ["GuideView.tip_des"] = new Spec { Components = new[] { typeof(Text) } },
        ["GuideView.tip_des2"] = new Spec { Components = new[] { typeof(Text) }, Build = go => { go.GetComponent<Text>().text = "套圈用完啦，点击“+”看视频补充套圈"; go.SetActive(false); } },
        ["GuideView.bg_mask3"] = new Spec { Build = go => go.SetActive(false) },
        ["SignView.sign_Btn"] = new Spec { Components = new[] { typeof(Image), typeof(Button) } },
        ["SignView.sign_Box"] = new Spec { Build = SignDays },
        ["RMBView.content"] = new Spec { Build = AmountSlots },
        ["RMBView.winHelp"] = new Spec { Build = go => go.SetActive(false) },
        ["RMBView.winBindWX"] = new Spec { Build = go => go.SetActive(false) },
        ["RMBView.logItem"] = new Spec { Prefab = true, Components = new[] { typeof(TXLogItem) } },
        ["TurntableView.item_box"] = new Spec { Build = WheelSlots },
        ["MoreGameView.bottomBox"] = new Spec { Build = go => { for (int i = 0; i < 5; i++) Child("dot" + (i + 1), go, typeof(Image)); } },
        ["MoreGameView.gameBigImage"] = new Spec { Components = new[] { typeof(RawImage), typeof(DownImage) } },
        ["MoreGameView.gameIcon"] = new Spec { Components = new[] { typeof(RawImage), typeof(DownImage) } },
        ["ObjectPoolView.obj1"] = new Spec { Prefab = true, Components = new[] { typeof(Image) } },
        ["ObjectPoolView.obj2"] = new Spec { Prefab = true, Components = new[] { typeof(Image) } },
    };

    /// <summary>The inactive holder of the scene being built; prefabs live under it.</summary>
    static GameObject holder;

    public static void Register()
    {
        EngineHost.RegisterScene("Loading", BuildLoading);
        EngineHost.RegisterScene("Main", BuildMain);
    }

    // ---------------------------------------------------------------- Loading

    static void BuildLoading()
    {
        var roots = new List<GameObject>();
        holder = Root("Prefabs", roots, false);
        var canvas = Root("Canvas", roots, true);
        var load = Child("Load", canvas, typeof(Load)).GetComponent<Load>();
        load.strNextScenesName = "Main";
        FillTree(canvas);
        Activate(roots);
    }

    // ---------------------------------------------------------------- Main

    static void BuildMain()
    {
        var roots = new List<GameObject>();
        holder = Root("Prefabs", roots, false);

        // Cameras: the main one follows the ring; the UI camera shows a caught prize.
        var cam = Root("CameraFollow", roots, false);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = Contants.CAMERA_INIT_POS;
        cam.transform.rotation = Quaternion.Euler(Contants.CAMERA_INIT_ROTATION);
        var follow = cam.AddComponent<CameraFollow>();
        var uiCam = Root("UICamera", roots, false);
        uiCam.tag = "UICamera";
        uiCam.AddComponent<Camera>();

        // The ring, with the trigger child that reports the prize it rests in.
        var ring = Root("PlayerControl", roots, false);
        ring.tag = "Player";
        ring.transform.position = Contants.PLAYER_INIT_POS;
        ring.AddComponent<Rigidbody>();
        ring.AddComponent<SphereCollider>();
        var player = ring.AddComponent<PlayerControl>();
        var trigger = Child("ItemCollision", ring, typeof(SphereCollider), typeof(ItemCollision));
        trigger.GetComponent<Collider>().isTrigger = true;
        player.player = ring;
        follow.player = ring.transform;

        // GameMain: sounds and sprites.
        var gameMain = Root("GameMain", roots, false);
        var main = gameMain.AddComponent<GameMain>();
        main.audioView = Child("AudioView", gameMain, typeof(AudioView)).GetComponent<AudioView>();
        main.spriteView = Child("SpriteView", gameMain, typeof(SpriteView)).GetComponent<SpriteView>();

        // The UI: a canvas holding the four views.
        var canvas = Root("UIManagerControl", roots, true);
        Size(canvas, 750, 1334);
        var ui = canvas.AddComponent<UIManagerControl>();
        var mainUi = Child("MainUiView", canvas, typeof(MainUiView));
        var moneyUi = Child("MoneyUiView", canvas, typeof(MoneyUiView));
        var guide = Child("GuideView", canvas, typeof(GuideView));
        var pops = Child("PopView", canvas, typeof(PopView));
        ui.popView_Obj = pops;
        ui.moneyUiView_Obj = moneyUi;
        ui.mainUiView_Obj = mainUi;
        ui.guideView_Obj = guide;

        var mainView = mainUi.GetComponent<MainUiView>();
        // The start button (screen pixels, bottom centre) covers the ring's resting place on
        // screen; pressing it starts a round and, once its Image is off, charges the throw
        // (PlayerControl.JudgeClick accepts presses within its size around it).
        var startPos = Child("start_pos", mainUi, typeof(Image), typeof(PressButton));
        startPos.transform.position = new Vector3(540, 150, 0);
        Size(startPos, 300, 300);
        mainView.start_pos = startPos;
        player.start_Pos = startPos;
        // The withdrawal tip sits in its node, which Init hides when red packets are off.
        mainView.tixian_tip_node = Child("tixian_tip_node", mainUi, typeof(Image));
        mainView.tixian_tip = Child("tixian_tip", mainView.tixian_tip_node, typeof(Text)).GetComponent<Text>();
        var centerBox = Child("center_box", mainUi);
        mainView.center_box = centerBox;
        var leftTrans = Child("left_trans", mainUi);
        leftTrans.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 0);
        mainView.left_trans = leftTrans.GetComponent<RectTransform>();
        var rightTrans = Child("right_trans", mainUi);
        rightTrans.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
        mainView.right_trans = rightTrans.GetComponent<RectTransform>();
        mainView.guide_box = Root("guide_box", roots, false);
        var power = Child("power_slider", mainUi, typeof(Slider));
        player.power_slider = power.GetComponent<Slider>();
        player.power_slider_mark = Child("power_slider_mark", power, typeof(Image)).GetComponent<Image>();

        // The tutorial overlay is hidden until UIManagerControl shows it to a new player.
        guide.SetActive(false);
        var guideView = guide.GetComponent<GuideView>();
        guideView.CentenBox = centerBox;
        guideView.power = power;

        var moneyView = moneyUi.GetComponent<MoneyUiView>();
        moneyView.mainCamera = cam.GetComponent<Camera>();
        moneyView.canvasTrans = canvas.GetComponent<RectTransform>();

        // The pop-up windows, each named after its class, behind the backdrop Viewer.
        var popView = pops.GetComponent<PopView>();
        popView.Viewer = Child("Viewer", pops, typeof(Image));
        foreach (var f in typeof(PopView).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType != typeof(GameObject) || f.Name == "Viewer") continue;
            Type view = Game.GetType(f.Name);
            f.SetValue(popView, view != null ? Child(f.Name, pops, view) : Child(f.Name, pops));
        }
        // RMBView's log window holds the log box, its items and the "none" label.
        var rmb = popView.RMBView.GetComponent<RMBView>();
        rmb.winLog = Child("winLog", popView.RMBView);
        rmb.logBox = Child("logBox", rmb.winLog);
        for (int i = 0; i < 5; i++) Child("logItem" + (i + 1), rmb.logBox, typeof(TXLogItem));
        rmb.none = Child("none", rmb.winLog, typeof(Text));
        rmb.none.GetComponent<Text>().text = "暂无提现记录";
        rmb.winLog.SetActive(false);
        // The two withdrawal conditions, each in its box (ChooseClick shows or hides the box).
        rmb.level_content = Child("level_content", popView.RMBView);
        rmb.tj_level_lab = Child("tj_level_lab", rmb.level_content, typeof(Text)).GetComponent<Text>();
        rmb.tj_level_prog = Child("tj_level_prog", rmb.level_content, typeof(Slider)).GetComponent<Slider>();
        rmb.tj_level_prog_lab = Child("tj_level_prog_lab", rmb.level_content, typeof(Text)).GetComponent<Text>();
        rmb.tj_level_btn = Child("tj_level_btn", rmb.level_content, typeof(Image), typeof(Button)).GetComponent<Button>();
        rmb.sign_content = Child("sign_content", popView.RMBView);
        rmb.tj_sign_lab = Child("tj_sign_lab", rmb.sign_content, typeof(Text)).GetComponent<Text>();
        rmb.tj_sign_prog = Child("tj_sign_prog", rmb.sign_content, typeof(Slider)).GetComponent<Slider>();
        rmb.tj_sign_prog_lab = Child("tj_sign_prog_lab", rmb.sign_content, typeof(Text)).GetComponent<Text>();
        rmb.tj_sign_btn = Child("tj_sign_btn", rmb.sign_content, typeof(Image), typeof(Button)).GetComponent<Button>();

        // The prize shelf (it slides back when a round starts): 23 containers and the prizes.
        var shelf = Root("item_shelf_pos", roots, false);
        mainView.item_shelf_pos = shelf;
        var rewards = Child("RewardManager", shelf, false);
        var manager = rewards.AddComponent<RewardManager>();
        manager.item_Box = Child("item_Box", rewards, false);
        manager.item_Box.transform.localPosition = new Vector3(0, 0, 5);
        for (int i = 0; i < 23; i++)
        {
            var slot = Child("Item" + (i + 1), manager.item_Box, false);
            slot.transform.localPosition = new Vector3((i % 6) * 2 - 5, 0, (i / 6) * 2);
        }
        manager.oneObject = OneObject.Select(n => Prize(n, box: true)).ToArray();
        manager.twoObject = TwoObject.Select(n => Prize(n)).ToArray();
        manager.threeObject = ThreeObject.Select(n => Prize(n, turn: true)).ToArray();
        manager.fourObject = FourObject.Select(n => Prize(n)).ToArray();

        // The Android side's UnitySendMessage target and the object-pool demo.
        Root("AndroidCallUnityMethod", roots, false).AddComponent<AndroidCallUnityMethod>();
        Root("ObjectPoolView", roots, true).AddComponent<ObjectPoolView>();

        foreach (var r in roots) FillTree(r);
        Activate(roots);
    }

    /// <summary>A prize prefab: RewardItem, a Collider tagged Goods; the chest has its two
    /// lid parts, the wheel prizes their Turn_Box.</summary>
    static GameObject Prize(string name, bool box = false, bool turn = false)
    {
        var go = Child(name, holder, false, typeof(BoxCollider), typeof(RewardItem));
        go.tag = "Goods";
        go.GetComponent<Collider>().isTrigger = true;
        if (box)
        {
            foreach (var part in new[] { "Box_1", "Box_2" })
                Child(part, go, false, typeof(BoxCollider)).tag = "Goods";
        }
        if (turn) Child("Turn_Box", go, false);
        return go;
    }

    /// <summary>SignView's seven day slots.</summary>
    static void SignDays(GameObject box)
    {
        for (int i = 0; i < 7; i++)
        {
            var day = Child("Day" + (i + 1), box);
            Child("SignBg", day, typeof(Image));
            Child("SignText", day, typeof(Text));
            Child("SignDes", day, typeof(Text));
            Child("SignIcon", day, typeof(Image));
            Child("SignMask", day, typeof(Image));
        }
    }

    /// <summary>RMBView's six amount slots.</summary>
    static void AmountSlots(GameObject content)
    {
        for (int i = 0; i < 6; i++)
        {
            var slot = Child("Amount" + (i + 1), content, typeof(Image), typeof(Button));
            Child("Text", slot, typeof(Text));
            Child("New", slot, typeof(Image));
            Child("Light", slot, typeof(Image));
        }
    }

    /// <summary>The lucky wheel's prize slots, one per entry of the server's wheel list.</summary>
    const int WheelSlotCount = 8;

    static void WheelSlots(GameObject box)
    {
        for (int i = 0; i < WheelSlotCount; i++)
        {
            var slot = Child("Slot" + (i + 1), box);
            Child("Icon", slot, typeof(Image));
            Child("Text", slot, typeof(Text));
        }
    }

    // ---------------------------------------------------------------- building blocks

    /// <summary>A root object, kept inactive while the scene is built so no Awake runs before
    /// its fields are set; Activate turns the roots on (all but the prefab holder).</summary>
    static GameObject Root(string name, List<GameObject> roots, bool ui)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static void Activate(List<GameObject> roots)
    {
        foreach (var r in roots)
            if (r != holder) r.SetActive(true);
    }

    /// <summary>A child of parent; it gets a RectTransform when its parent has one.</summary>
    static GameObject Child(string name, GameObject parent, params Type[] components)
    {
        bool ui = parent == null || parent.GetComponent<RectTransform>() != null;
        return Child(name, parent, ui, components);
    }

    static GameObject Child(string name, GameObject parent, bool ui, params Type[] components)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (var t in components)
            if (go.GetComponent(t) == null) go.AddComponent(t);
        return go;
    }

    static void Size(GameObject go, float w, float h)
    {
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
    }

    /// <summary>Fills the empty serialized fields of every script in the tree, including the
    /// objects the filling creates.</summary>
    static void FillTree(GameObject go)
    {
        foreach (var c in go.GetComponents<Component>().ToArray())
            if (c != null && c.GetType().Assembly == Game) Fill(c);
        for (int i = 0; i < go.transform.childCount; i++)
            FillTree(go.transform.GetChild(i).gameObject);
    }

    static void Fill(Component c)
    {
        for (Type t = c.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!Serialized(f) || HasValue(f.GetValue(c))) continue;
                object v = Make(f, c);
                if (v != null) f.SetValue(c, v);
            }
        }
    }

    static bool Serialized(FieldInfo f)
    {
        if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
        if (f.IsDefined(typeof(HideInInspector), true) || f.IsDefined(typeof(NonSerializedAttribute), true)) return false;
        return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
    }

    static bool HasValue(object v)
    {
        if (v is UnityEngine.Object o) return o != null;
        if (v is Array a) return a.Length > 0;
        return v != null;
    }

    static object Make(FieldInfo f, Component owner)
    {
        Type type = f.FieldType;
        string key = f.DeclaringType.Name + "." + f.Name;
        if (type == typeof(Sprite)) return NewSprite(f.Name);
        if (type == typeof(AudioClip)) return new AudioClip { name = f.Name };
        if (type == typeof(SpriteAtlas)) return NewAtlas(f.Name);
        if (type == typeof(Sprite[]))
        {
            int n = SpriteArrayLength.TryGetValue(key, out var len) ? len : 4;
            return Enumerable.Range(0, n).Select(i => NewSprite(f.Name + i)).ToArray();
        }
        if (type == typeof(GameObject))
        {
            Specs.TryGetValue(key, out var spec);
            spec ??= new Spec();
            var go = Child(f.Name, spec.Prefab ? holder : owner.gameObject,
                owner.GetComponent<RectTransform>() != null, spec.Components);
            spec.Build?.Invoke(go);
            FillTree(go);
            return go;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // A script gets an object named after its class, anything else after the field.
            string name = type.Assembly == Game ? type.Name : f.Name;
            bool ui = owner.GetComponent<RectTransform>() != null || type.Namespace == "UnityEngine.UI" || type == typeof(RectTransform);
            var go = Child(name, owner.gameObject, ui);
            Component comp;
            if (type == typeof(Transform) || type == typeof(RectTransform)) comp = go.GetComponent(type);
            else
            {
                if (typeof(Selectable).IsAssignableFrom(type)) go.AddComponent<Image>();
                comp = go.AddComponent(type);
            }
            FillTree(go);
            return comp;
        }
        return null;
    }

    static Sprite NewSprite(string name) => new Sprite { name = name };

    /// <summary>An atlas holding a blank sprite for each prize name.</summary>
    static SpriteAtlas NewAtlas(string name)
    {
        var atlas = new SpriteAtlas { name = name };
        atlas.sprites = GoodsNames.Select(NewSprite).ToList();
        return atlas;
    }
}
