// The host's part of the game: what the Unity editor's "Game" scene would hold, built in code, with the scripts'
// public fields filled as the scene would fill them. Art is a blank placeholder. Prefabs are children of an
// inactive holder, so that they never wake; Instantiate copies them awake.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    // Assets outlive scenes, as in Unity.
    static readonly Material Water = new Material { name = "Water" };
    static readonly Material[] ObjectMaterials = Enumerable.Range(0, 7).Select(i => new Material { name = ((ObjectColor)i).ToString() }).ToArray();
    static readonly Sprite FullStar = new Sprite { name = "full" }, EmptyStar = new Sprite { name = "empty" };

    public const int LevelFiles = 40;

    public static void Register() => Host.Register("Game", Build);

    static void Build()
    {
        // Managers first: scripts read them in Awake.
        Add<FirebaseManager>("FirebaseManager");
        Add<AdManager>("AdManager");
        Add<FacebookSDK>("FacebookSDK");
        Add<GameData>("GameData");
        var theme = Add<ThemeController>("ThemeController");
        theme.water = Water;
        theme.objectMaterials = ObjectMaterials;
        Add<Moves>("Moves");
        Add<ColorManager>("ColorManager");
        Add<Timer>("Timer");

        var prefabs = Obj("Prefabs", null, false).transform;
        var shapes = "BSCP".Select(c => Shape(c.ToString(), prefabs)).ToArray();
        var splash = Obj("Splash", prefabs);
        splash.AddComponent<Drop>();
        splash.AddComponent<ParticleSystem>();
        var fill = Obj("Fill", prefabs, true, true);
        Add<Image>("FillImage", fill.transform);

        var ui = Obj("Canvas", null, true, true).transform;
        var canvas = ui.gameObject.AddComponent<Canvas>();
        var popups = Add<PopupController>("PopupController", ui);
        popups.fade = Add<Image>("Fade", ui, false);

        var game = Add<GameController>("GameController");
        game.confetti = Add<ParticleSystem>("Confetti");
        game.splashPrefab = splash;
        game.platformPrefab = Platform(prefabs, shapes);
        game.levelPrefabs = Enumerable.Range(1, LevelFiles).Select(i => Obj(i.ToString(), prefabs)).ToArray();
        game.platformHolder = Obj("Platforms").transform;
        game.detector = Trigger("FallDetector", null, new Vector3(100, 1, 1000));
        game.detector.transform.position = new Vector3(0, -2, 0);
        Add<AnimationController>("AnimationController");
        Add<BackButtonController>("BackButtonController");
        Add<ClickListener>("ClickListener");

        var face = Add<InterfaceController>("InterfaceController", ui);
        face.uiCanvas = face.endCanvas = canvas;
        face.settingsButton = Obj("settingsButton", ui);
        face.noAdButton = Obj("noAdButton", ui);
        face.shopButton = Obj("shopButton", ui);
        face.skipButton = Obj("skipButton", ui);
        face.swipeImage = Add<Image>("swipeImage", ui);
        face.swipeText = Add<Text>("swipeText", ui);
        face.settingsPopup = Obj("settingsPopup", ui, false).transform;
        face.gameOverPopup = Obj("gameOverPopup", ui, false).transform;
        face.gameWinPopup = Obj("gameWinPopup", ui, false).transform;
        face.restartPopup = Obj("restartPopup", ui, false).transform;
        face.timerImg = Add<Image>("timerImg", face.gameOverPopup);
        face.timerText = Add<Text>("timerText", face.gameOverPopup);
        Add<SettingsMenu>("SettingsMenu", face.settingsPopup).id = Add<Text>("id", face.settingsPopup);

        var bar = Obj("ProgressBar", ui, true, true).AddComponent<ProgressBar>();
        bar.fillPrefab = fill;
        bar.currentLevel = Add<Text>("currentLevel", ui);
        bar.nextLevel = Add<Text>("nextLevel", ui);

        var rate = Add<RateUs>("RateUs", ui);
        rate.rateUsPopup = Obj("rateUsPopup", ui, false);
        rate.tellUsPopup = Obj("tellUsPopup", ui, false);
        rate.stars = Add<StarSelector>("Stars", rate.rateUsPopup.transform);
        rate.stars.full = FullStar;
        rate.stars.empty = EmptyStar;
        rate.stars.stars = Enumerable.Range(1, 5).Select(i => Add<Image>("Star" + i, rate.stars.transform)).ToArray();
        rate.input = Add<InputField>("message", rate.tellUsPopup.transform);

        var admin = Add<AdminMenu>("AdminMenu", ui);
        admin.hiddenButton = Obj("hiddenButton", ui);
        admin.adminPopup = Obj("adminPopup", ui, false);
        admin.fps = Add<Text>("fps", ui);
        admin.levelNo = Add<InputField>("levelField", admin.adminPopup.transform);
        foreach (var key in new[] { "fow", "angle", "height", "distance" })
        {
            var field = Add<InputFieldObject>(key, admin.adminPopup.transform);
            field.key = key;
            field.field = field.gameObject.AddComponent<InputField>();
        }

        var drone = Add<Drone>("Drone");
        var camera = Add<Camera>("Main Camera", drone.transform);
        camera.fieldOfView = 40.5f;
        camera.transform.localPosition = new Vector3(0, 2.9f, -2.3f);
        camera.transform.localRotation = Quaternion.Euler(55, 0, 0);
        Obj("CameraChild", camera.transform);
        drone.camera = camera.gameObject;

        var player = Add<PlayerController>("Player");
        player.hole = Obj("Hole", player.transform).transform;
        player.hole.localPosition = new Vector3(0, 0, -0.84144384f); // where handleNewGame starts it: first level's z less Offset
        player.right = Obj("HoleRight", player.hole).transform;
        player.right.localPosition = new Vector3(0.35f, 0, 0);
        player.gravityDetector = Trigger("HoleTrigger", player.hole, new Vector3(0.6f, 0.6f, 0.6f));
        player.gravityDetector.GetComponent<BoxCollider>().center = new Vector3(0, 0.3f, 0);
        player.gravityDetector.gameObject.AddComponent<GravityField>();
        player.rigidbody = player.gravityDetector.gameObject.AddComponent<Rigidbody>();
        player.rigidbody.isKinematic = true;
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true, bool rect = false)
    {
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    static ObjectDetector Trigger(string name, Transform parent, Vector3 size)
    {
        var box = Add<BoxCollider>(name, parent);
        box.isTrigger = true;
        box.size = size;
        return box.gameObject.AddComponent<ObjectDetector>();
    }

    static GameObject Shape(string name, Transform prefabs)
    {
        var shape = Obj(name, prefabs);
        shape.AddComponent<ThemedObject>();
        shape.AddComponent<Renderer>();
        shape.AddComponent<BoxCollider>();
        shape.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        shape.AddComponent<Brick>();
        return shape;
    }

    static GameObject Platform(Transform prefabs, GameObject[] shapes)
    {
        var p = Add<Platform>("Platform", prefabs);
        var t = p.transform;
        p.gate = Obj("Gate", t);
        p.gate.transform.localPosition = new Vector3(0, 0, 2.6f);
        p.levelHolder = Obj("LevelHolder", t).transform;
        p.level = Add<Level>("Level", p.levelHolder);
        p.level.shapes = shapes;
        p.level.platform = p;
        p.balls = Obj("Balls", t);
        Add<Rotate>("Ball", p.balls.transform);
        p.door = Obj("Door", t);
        p.road = Obj("Road", t);
        p.frontBlock = Obj("FrontBlock", t);
        p.backBlock = Obj("BackBlock", t);
        p.left = Mark("Left", t, -1.5f, 0);
        p.right = Mark("Right", t, 1.5f, 0);
        p.top = Mark("Top", t, 0, 2.5f);
        p.bot = Mark("Bot", t, 0, -2.5f);
        p.center = Mark("Center", t, 0, 0);
        return p.gameObject;
    }

    static Transform Mark(string name, Transform parent, float x, float z)
    {
        var mark = Obj(name, parent).transform;
        mark.localPosition = new Vector3(x, 0, z);
        return mark;
    }
}
