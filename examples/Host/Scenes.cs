// The two scenes as the editor would hold them: objects, layout, fields, tags, blank placeholder
// sprites and sounds named after what they stand for. No game logic.
using System;
using System.Linq;
using JUnityTools;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes["Menu"] = BuildMenu;
        Engine.Scenes["Main"] = BuildMain;
    }

    private static void BuildMenu()
    {
        BuildAudioManager();
        Make("Menu", 0, 0).AddComponent<Menu>().TitleText = MakeText(Make("Title", 0, 2), "Title");
    }

    private static void BuildMain()
    {
        BuildAudioManager();
        Make("Music", 0, 0).AddComponent<PlayMusic>();

        var data = new PackageObjectData();
        for (int i = 0; i < data.PackageObjects.Length; i++)
        {
            string id = ((PackageID)i).ToString();
            data.PackageObjects[i] = new PackageObject { Name = id, Normal = new Sprite { name = id }, Negative = new Sprite { name = id + " negative" } };
        }

        GameObject hud = Make("HUD", 0, 0);
        Text scoreText = MakeText(Make("ScoreText", -6, 9, hud), "Score : 0");
        GameObject deltaScore = Make("DeltaScore", -6, 8, hud);
        var fade = deltaScore.AddComponent<FadeInFadeOut>();
        fade.Group = deltaScore.AddComponent<CanvasGroup>();
        GameObject timeoutScreen = Make("TimeoutScreen", 0, 0);
        var timer = Make("Timer", 0, 0).AddComponent<Timer>();
        timer.HUD = hud;
        timer.TimeoutScreen = timeoutScreen;
        timer.DeltaScore = fade;
        timer.TimerText = MakeText(Make("TimerText", 6, 9, hud), "");
        timer.DeltaScoreText = MakeText(Make("DeltaScoreText", 0, 0, deltaScore), "");
        timer.ScoreText = MakeText(Make("TimeoutScoreText", 0, 1, timeoutScreen), "");
        timer.RestartText = MakeText(Make("RestartText", 0, -1, timeoutScreen), "Hold Take to restart");
        timer.RestartText.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        // The belt runs round a closed loop of two Bezier segments, four points each.
        var belt = Make("Belt", 0, 0).AddComponent<PackageManager>();
        belt.Points = MakePoints("BeltPoint", belt.gameObject, -6, 3, -6, 7, 6, 7, 6, 3, 6, 3, 6, -1, -6, -1, -6, 3);
        GameObject slot = Make("Slot", 0, 0);
        MakeSprite(slot, "Slot");
        MakeCollider(slot, 0.5f, true);
        slot.AddComponent<Slot>();
        Engine.Prefab(slot);
        belt.SlotPrefab = slot;

        // The spawner's path ends on the top of the belt.
        var spawner = Make("Spawner", 0, 0).AddComponent<PackageSpawner>();
        spawner.PackageLoop = belt;
        spawner.Points = MakePoints("SpawnPoint", spawner.gameObject, 0, 11, 0, 10, 0, 8, 0, 6);
        GameObject package = Make("Package", 0, 0, null, "Package");
        var packageScript = package.AddComponent<Package>();
        packageScript.Data = data;
        packageScript.Graphic = MakeSprite(package, "Package");
        packageScript.ColliderComponent = MakeCollider(package, 0.5f, false);
        packageScript.Content = MakeSprite(Make("Content", 0, 0, package), null);
        Engine.Prefab(package);
        spawner.PackagePrefab = package;

        GameObject cartObject = Make("Cart", 0, -5);
        MakeSprite(cartObject, "Cart");
        cartObject.AddComponent<Rigidbody2D>();
        var cart = cartObject.AddComponent<Chariot>();
        cart.ReplacePosition = new[] { new Vector3(-2, -5, 0), new Vector3(2, -5, 0) };
        cart.BrakeFactor = 1.05f;
        cart.ChariotSlots = new[] { -0.6f, 0.6f }.Select((x, i) => MakeCollider(Make("CartSlot" + (i + 1), x, 0, cartObject), 0.4f, true).gameObject.AddComponent<ChariotSlot>()).ToArray();
        Array.ForEach(cart.ChariotSlots, chariotSlot => chariotSlot.Chariot = cart);
        MakeCollider(Make("CartLeft", -2, 0, cartObject, "ChariotLeft"), 0.8f, true);
        MakeCollider(Make("CartRight", 2, 0, cartObject, "ChariotRight"), 0.8f, true);

        for (int n = 1; n <= 2; n++)
        {
            GameObject body = Make("Player" + n, n == 1 ? -3 : 3, -2);
            MakeSprite(body, "Player" + n);
            var player = body.AddComponent<Player>();
            player.Controller = n == 1 ? Controller.PLAYER_1 : Controller.PLAYER_2;
            player.RigidBodyComponent = body.AddComponent<Rigidbody2D>();
            MakeCollider(body, 0.4f, false);
            player.TriggerCollider = MakeCollider(body, 0.8f, true);
            player.BarEmpty = Make("BarEmpty" + n, 0, 1.159f, body);
            MakeSprite(player.BarEmpty, "Bar").transform.localScale = new Vector3(player.FullScale, 1, 1);
            player.BarFull = Make("BarFull" + n, 0, 1.159f, body);
            MakeSprite(player.BarFull, "Bar");
            player.ScoreText = scoreText;
            player.PushStrenght = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));
            player.ChariotComponent = cart;
            player.MoveSpeed = 3;
            player.RotationSpeed = 10;
        }

        for (int n = 1; n <= 3; n++)
        {
            GameObject goalObject = Make("Goal" + n, 6 * n - 12, -8);
            var goal = goalObject.AddComponent<Goal>();
            goal.Data = data;
            goal.ReplaceTweenType = LeanTweenType.easeInOutQuad;
            goal.ObjectGoal = MakeSprite(Make("Goal" + n + "Picture", 0, 1.2f, goalObject), null);
            goal.Slots = new[] { -1, 0, 1 }.Select(x => MakeCollider(Make($"Goal{n}Slot{x + 2}", x, 0, goalObject), 0.4f, true).gameObject.AddComponent<GoalSlot>()).ToArray();
            GameObject button = Make("Goal" + n + "Button", 0, -1.5f, goalObject, "Goal");
            MakeCollider(button, 0.6f, true);
            button.AddComponent<GoalButton>().Goal = goal;
        }

        GameObject incinerator = Make("Incinerator", 8, -2);
        MakeSprite(incinerator, "Incinerator");
        MakeCollider(incinerator, 1, true);
        incinerator.AddComponent<Incinerator>();

        GameObject soundZone = Make("SoundZone", -8, -2);
        MakeCollider(soundZone, 1, true);
        soundZone.AddComponent<PlaySoundOnTrigger>().ID = SoundID.MOVING_GOAL;
    }

    private static void BuildAudioManager()
    {
        var audio = Make("AudioManager", 0, 0).AddComponent<AudioManager>();
        audio.Sounds = Enum.GetNames(typeof(SoundID)).Select(name => new AudioClip { name = name }).ToArray();
        audio.Musics = Enum.GetNames(typeof(MusicID)).Select(name => new AudioClip { name = name }).ToArray();
    }

    private static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    private static Transform[] MakePoints(string name, GameObject parent, params float[] xy)
    {
        return Enumerable.Range(0, xy.Length / 2).Select(i => Make(name + (i + 1), xy[2 * i], xy[2 * i + 1], parent).transform).ToArray();
    }

    private static Collider2D MakeCollider(GameObject g, float radius, bool isTrigger)
    {
        var collider = g.AddComponent<Collider2D>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    private static SpriteRenderer MakeSprite(GameObject g, string sprite)
    {
        var renderer = g.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite == null ? null : new Sprite { name = sprite };
        return renderer;
    }

    private static Text MakeText(GameObject g, string text)
    {
        var component = g.AddComponent<Text>();
        component.text = text;
        return component;
    }
}
