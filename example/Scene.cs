// Plays Unity's part: builds the game's scene in code, runs its frames at a fixed step and passes
// the player's commands on as the scene's buttons, touches and tilt would (README.md lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds and wires the whole scene in its constructor. Run turns one command into a CarPlayer call
/// or an input change and, except for wait, ends with a frame, so Status can read back its effect.
/// </summary>
public class Scene
{
    /// <summary>
    /// Seconds per frame at timeScale 1, so wait 1 runs 50 frames.
    /// </summary>
    public const float Step = 0.02f;
    public GameObject bus, aiCar, camera, hud;
    public CarPlayer player;
    public CarMain main;
    public CarMission mission;
    public CarControl car;
    public AICar ai;
    public CamFixTo camFix;
    public GameObject[] stops;
    public Transform[] views;
    public Dictionary<string, Image> images = new Dictionary<string, Image>();
    public Dictionary<string, GUITexture> buttons = new Dictionary<string, GUITexture>();
    /// <summary>
    /// Touches kept down between commands. Run copies them all into Input.touches, so a touched pad
    /// stays pressed through later commands and waits until it is released.
    /// </summary>
    Dictionary<string, Touch> held = new Dictionary<string, Touch>();

    public Scene()
    {
        // Engine, Time and Input keep static state; without this reset, a second Scene would also
        // run the first one's objects.
        Engine.Clear();
        Sprite sprite = new Sprite();
        Texture texture = new Texture();
        AudioClip clip = new AudioClip { length = 1 };

        // Stop triggers at z 0, 80 and 160, with the middle one 20 m aside; Status measures to the
        // first active one.
        stops = new[] { Trigger("Durak1", "BusDuration", 0, 0, 8), Trigger("Durak2", "BusDuration", 20, 80, 8), Trigger("Durak3", "BusDuration", 0, 160, 8) };
        Trigger("Benzinlik", "GasStation", 0, 40, 10);
        Trigger("TrafikIsareti", "TrafikLamp", 0, 120, 6);

        bus = Make("Otobus", null, 0, 0, 0);
        bus.tag = "Oyuncu";
        // Only active objects with a Rigidbody move and are tested for overlaps, so the bus and
        // the AI car are what reach the triggers.
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<BoxCollider>().size = new Vector3(2.5f, 3, 10);
        bus.AddComponent<AudioSource>();
        // Each frame's physics step comes before Update, so CarControl drives with the inputs
        // CarMain set the frame before.
        car = bus.AddComponent<CarControl>();
        main = bus.AddComponent<CarMain>();
        player = bus.AddComponent<CarPlayer>();
        mission = bus.AddComponent<CarMission>();
        // Added after CarMain, so when enabled its Update runs later in the same frame and its
        // steerInput stands.
        SteerWheel wheel = bus.AddComponent<SteerWheel>();
        // Camera anchors riding on the bus: the seat, behind and above, and overhead;
        // CameraControl.Next cycles through them in this order.
        views = new[] { Make("Koltuk", bus.transform, -0.8f, 2, 4).transform, Make("Arka", bus.transform, 0, 5, -15).transform, Make("Ust", bus.transform, 0, 25, 0).transform };
        views[1].localRotation = Quaternion.AngleAxis(15, new Vector3(1, 0, 0));
        views[2].localRotation = Quaternion.AngleAxis(90, new Vector3(1, 0, 0));

        hud = Make("HUD", null, 0, 0, 0);
        GameObject anaMenu = Make("AnaMenu", hud.transform, 0, 0, 0), ayarlarMenu = Make("AyarlarMenu", hud.transform, 0, 0, 0);
        foreach (string name in new[] { "Kontak", "Kapı" })
            images[name] = Make(name, anaMenu.transform, 0, 0, 0).AddComponent<Image>();
        foreach (string name in new[] { "KontrollerClick", "SesClick", "KaliteClick", "Kapat" })
        {
            images[name] = Make(name, ayarlarMenu.transform, 0, 0, 0).AddComponent<Image>();
            images[name].active = name == "Kapat";
        }
        string[] pads = { "Gaz", "Fren", "Geri", "Direksiyon" };
        for (int i = 0; i < pads.Length; i++)
        {
            buttons[pads[i]] = Make(pads[i], hud.transform, 0, 0, 0).AddComponent<GUITexture>();
            // Gaz, Fren and Geri are 80-pixel squares at x 700, 600 and 500; Direksiyon is 200
            // pixels square at (20, 20), centred on (120, 120).
            buttons[pads[i]].pixelInset = i < 3 ? new Rect(700 - 100 * i, 20, 80, 80) : new Rect(20, 20, 200, 200);
        }
        wheel.Wheel = buttons["Direksiyon"];
        wheel.carMainScript = main;
        // While disabled, the engine skips its Update and steering comes from the tilt through
        // CarMain.
        wheel.enabled = false;

        CarPlayer p = player;
        p.carMainScript = main;
        p.oyuncu = new Player();
        p.sureSlider = Make("Sure", hud.transform, 0, 0, 0).AddComponent<Slider>();
        p.Benzin = Make("Benzin", hud.transform, 0, 0, 0).AddComponent<Slider>();
        p.Hiz = Label("Hiz");
        p.Yolcu = Label("Yolcu");
        p.Para = Label("Para");
        p.Ex = Label("Ex");
        p.MsgBox = Make("MsgBox", hud.transform, 0, 0, 0);
        p.MsgBoxImage = p.MsgBox.AddComponent<Image>();
        p.MsgBoxTextBaslik = Label("Baslik", p.MsgBox);
        p.MsgBoxText = Label("Aciklama", p.MsgBox);
        p.KontakOn = p.KontakOff = p.KapiOn = p.KapiOff = p.UyariSprt = sprite;
        p.GasButtonHover = p.GasButtonNormal = p.BrekeButtonHover = p.BrekeButtonNormal = p.BackButtonHover = p.BackButtonNormal = texture;
        p.kontakOnClip = p.kontakOffClip = p.kontakIdleClip = p.kapiAcClip = p.kapiKapatClip = clip;
        p.AudioClipIdleGO = Make("MotorSesi", bus.transform, 0, 0, 0);
        p.AudioClipIdleGO.AddComponent<AudioSource>();
        p.AnaMenu = anaMenu;
        p.AyarlarMenu = ayarlarMenu;

        mission.carMainScript = main;
        mission.Arrow = Make("Ok", bus.transform, 0, 4, 3).transform;
        mission.anim = hud.AddComponent<Animator>();

        camera = Make("MainCamera", null, 0, 0, 0);
        camFix = camera.AddComponent<CamFixTo>();
        // CameraControl sits on this object so that it can find this CamFixTo through
        // GetComponent.
        camFix.Pos = views[0];
        player.MainCamera = camera.AddComponent<CameraControl>();
        player.MainCamera.Views = views;

        // An AI car driving a square loop beside the bus's road.
        aiCar = Make("AICar", null, 40, 0, 5);
        aiCar.tag = "AI";
        aiCar.AddComponent<Rigidbody>();
        aiCar.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        ai = aiCar.AddComponent<AICar>();
        ai.Cars = new[] { aiCar.AddComponent<CarControl>() };
        // Points are set by world position, so the loop spans x 40 to 80 and z 0 to 40 wherever
        // Yol itself sits.
        ai.pathObj = Make("Yol", null, 60, 0, 20).transform;
        foreach (Vector3 point in new[] { new Vector3(40, 0, 40), new Vector3(80, 0, 40), new Vector3(80, 0, 0), new Vector3(40, 0, 0) })
            Make("Nokta", ai.pathObj, 0, 0, 0).transform.position = point;
        ai.currentPath = 1;
        ai.height = 1;
        ai.Hiz = new[] { 0.5f, 0.45f, 0.4f, 0.3f };
        // It brakes only when it next sets its targets, so it does that often enough to stop
        // within its sensors' reach.
        ai.throttleInterval = 0.2f;
        ai.throttleIntervalMargin = 0.1f;
        // The editor fills Paths through OnDrawGizmos before play.
        ai.OnDrawGizmos();
        // Runs every behaviour's Awake and Start and one step, so the first status line already
        // shows the values they set.
        Frame();
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
            o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static GameObject Trigger(string name, string tag, float x, float z, float size)
    {
        GameObject o = Make(name, null, x, 0, z);
        o.tag = tag;
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(size, 4, size);
        // A trigger 4 m high: an overlapping bus gets OnTriggerEnter, then OnTriggerStay each step
        // inside, then OnTriggerExit, rather than a collision.
        box.isTrigger = true;
        return o;
    }

    Text Label(string name, GameObject parent = null)
    {
        return Make(name, (parent ?? hud).transform, 0, 0, 0).AddComponent<Text>();
    }

    public void Frame()
    {
        Engine.Frame(Step);
    }

    public void Wait(float seconds)
    {
        // Seconds round to whole frames: wait 1.5 runs 75 frames, and wait 0.005 runs none.
        for (int i = 0; i < Math.Round(seconds / Step); i++)
            Frame();
    }

    public string Run(string line)
    {
        // Splits on single spaces. A missing argument is empty, and an unknown image or pad name
        // or a bad number throws, which Program reports.
        string[] words = line.Trim().Split(' ');
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "UIClick": player.UIClick(arg); break;
            case "UIClickImage": player.UIClickImage(images[arg]); break;
            case "Ayarlar": player.Ayarlar(images[arg]); break;
            case "Lowmi": player.Lowmi(arg); break;
            case "Steermi": player.Steermi(arg); break;
            // Only the sideways tilt is set; CarMain clamps it to -1..1 and uses it as steering
            // while isSteering is false.
            case "tilt": Input.acceleration = new Vector3(Number(arg), 0, 0); break;
            case "wait": Wait(Number(arg)); return Status();
            case "touch":
                Rect r = buttons[arg].pixelInset;
                float offset = words.Length > 2 ? Number(words[2]) : 0;
                // The offset moves the touch off the pad's centre by that share of half its width:
                // touch Direksiyon 0.5 lands at x 170, which SteerWheel reads as steering 0.5.
                held[arg] = new Touch { phase = TouchPhase.Stationary, position = new Vector2(r.center.x + offset * r.width / 2, r.center.y) };
                break;
            case "release":
                // The released touch is sent as Ended for one frame before it is dropped; the
                // shared code below then runs a second frame.
                held[arg] = new Touch { phase = TouchPhase.Ended, position = held[arg].position };
                Input.touches = held.Values.ToArray();
                Frame();
                held.Remove(arg);
                break;
            default: return "unknown command: " + line;
        }
        Input.touches = held.Values.ToArray();
        Frame();
        return Status();
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public string Status()
    {
        GameObject stop = stops.FirstOrDefault(s => s.active);
        // Heading below is in degrees from +z toward +x, so facing +z gives 0 and facing +x gives
        // 90.
        Vector3 f = bus.transform.forward;
        string tab = images.Values.FirstOrDefault(i => i.active && i.name != "Kapat")?.name;
        return string.Join(" | ",
            "speed " + player.Hiz.text, "fuel " + player.Benzin.value, "time " + player.sureSlider.value,
            "passengers " + player.Yolcu.text, "money " + player.Para.text, "exp " + player.Ex.text,
            player.MsgBox.active ? "message " + player.MsgBoxTextBaslik.text + ": " + player.MsgBoxText.text : "no message",
            "ignition " + (player.isKontak ? "on" : "off") + ", door " + (player.isKapi ? "open" : "closed"),
            "menu " + (player.AyarlarMenu.active ? ("settings " + tab).Trim() : "main") + (Time.timeScale == 0 ? ", paused" : ""),
            "stop " + stop.name + " " + (stop.transform.position - bus.transform.position).magnitude.ToString("F1", CultureInfo.InvariantCulture) + " m",
            "bus " + bus.transform.position + " heading " + Math.Round(Math.Atan2(f.x, f.z) * 180 / Math.PI),
            "camera " + camFix.Pos.name, "quality " + QualitySettings.names[QualitySettings.GetQualityLevel()], "AI car " + aiCar.transform.position);
    }
}
