// The host: plays the engine's part for the scripts and no more. It builds each scene's objects in code
// (blank placeholders for art), runs frames in simulated time, fires the events that the animation clips
// would fire, and reads commands from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    const float Frame = 0.02f;
    public static string scene;
    static Pagination pagination;
    static PageController[] pages;
    static bool comicStarted;
    static float slideEnd;
    static (Animator anim, int strip, float since)[] watch;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Logo", args.Length > 2 ? int.Parse(args[1]) : 1080, args.Length > 2 ? int.Parse(args[2]) : 1920);
        for (string line; (line = Console.ReadLine()) != null;) Do(line);
    }

    public static void Start(string scene, int width = 1080, int height = 1920)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Screen.width = width;
        Screen.height = height;
        Input.held.Clear();
        Engine.loadScene = Build;
        Engine.prefab = path => Page(int.Parse(path.Substring(path.LastIndexOf("Page") + 4)));
        SceneManager.LoadSceneAsync(scene, LoadSceneMode.Single);
        Step();
    }

    public static void Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        var g = w.Length > 1 ? Engine.Objects().FirstOrDefault(o => o.name == w[1]) : null;
        if (g == null && "click type send show".Split(' ').Contains(w[0]))
        {
            Console.WriteLine("no object named " + (w.Length > 1 ? w[1] : ""));
            return;
        }
        try
        {
            switch (w[0])
            {
                case "wait": for (var n = Math.Round(float.Parse(w[1]) / Frame); n > 0; n--) Step(); break;
                case "click": var b = g.GetComponent<Button>(); if (b.interactable && g.activeInHierarchy) b.onClick.Invoke(); break;
                case "type": var f = g.GetComponent<InputField>(); f.text = string.Join(" ", w.Skip(2)); f.onEndEdit.Invoke(); break;
                case "send": g.SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null); break;
                case "focus": foreach (var o in Engine.Objects().ToList()) o.SendMessage("OnApplicationFocus", bool.Parse(w[1])); break;
                case "key": Input.held.Clear(); if (w.Length > 1) Input.held.Add(Enum.Parse<KeyCode>(w[1])); break;
                case "touch":
                    var t = w.Skip(1).Select(float.Parse).ToArray();
                    Input.touches = new[] { Finger(t, 0), Finger(t, 4) };
                    Step();
                    Input.touches = new Touch[0];
                    break;
                case "show": Show(g); break;
                default: Console.WriteLine("unknown command " + w[0]); break;
            }
        }
        catch (Exception) { Console.WriteLine("cannot do: " + line); }
    }

    static Touch Finger(float[] t, int i) => new Touch { position = new Vector2(t[i], t[i + 1]), deltaPosition = new Vector2(t[i + 2], t[i + 3]) };

    static object Arg(string s) => int.TryParse(s, out var i) ? i : bool.TryParse(s, out var b) ? b : float.TryParse(s, out var f) ? f : s;

    static void Show(GameObject g)
    {
        Console.WriteLine(g.name + " active=" + g.activeSelf);
        foreach (var c in g.GetComponents<Component>())
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (m is FieldInfo || m is PropertyInfo)
                    {
                        var v = m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c);
                        Console.WriteLine("  " + c.GetType().Name + "." + m.Name + " = "
                            + (v is IEnumerable e && !(v is string || v is Component) ? "[" + string.Join(", ", e.Cast<object>()) + "]" : v ?? "null"));
                    }
    }

    /// <summary>One frame, then the animation clips' part in Comic.</summary>
    static void Step()
    {
        Engine.Step(Frame);
        if (!pagination) return;
        var now = Time.timeSinceLevelLoad;
        if (!comicStarted)
        {
            comicStarted = true;
            pagination.gameObject.SendMessage("reloadPages");
        }
        // The movement clip slides a page for a second, then reloads the pages and settles.
        if (pagination.GetComponent<Animator>().GetInteger("page") != 0 && slideEnd == 0) slideEnd = now + 1;
        else if (slideEnd > 0 && now >= slideEnd)
        {
            slideEnd = 0;
            pagination.gameObject.SendMessage("reloadPages");
            pagination.gameObject.SendMessage("relocate");
        }
        // A strip's clip plays its sound a quarter second in, unless the strip changes before.
        for (var i = 0; i < 3; i++)
        {
            var a = pages[i].page ? pages[i].page.GetComponent<Animator>() : null;
            var s = a ? a.GetInteger("strip") : 0;
            if (a != watch[i].anim || s != watch[i].strip) watch[i] = (a, s, now);
            else if (s >= 1 && watch[i].since >= 0 && now - watch[i].since >= 0.25f)
            {
                watch[i].since = -1;
                a.gameObject.SendMessage("playAudio", 0);
            }
        }
    }

    static GameObject Obj(string name, Transform parent = null)
    {
        var g = new GameObject(name);
        if (parent) g.transform.SetParent(parent);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static Button Btn(string name, UnityAction action)
    {
        var b = Add<Button>(name);
        b.onClick.AddListener(action);
        return b;
    }

    static GameObject Popup()
    {
        var p = Obj("Popup");
        p.AddComponent<Image>();
        p.AddComponent<Spinner>();
        p.SetActive(false);
        return p;
    }

    /// <summary>A blank page: what a page prefab holds, without its art and clips.</summary>
    static GameObject Page(int n)
    {
        var g = Obj("Page" + n);
        g.AddComponent<Image>();
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>().clip = AudioClip.Create("Strip", 88200, 1, 44100, false);
        g.AddComponent<SoundanimController>();
        g.AddComponent<SetInAnimations>();
        if (n == Properties.TOTAL_PAGES) Add<Button>("Button", g.transform);
        return g;
    }

    static void Build(string name)
    {
        Console.WriteLine("Scene: " + name);
        scene = name;
        pagination = null;
        Add<CustomCamera>("Camera").gameObject.AddComponent<Camera>();
        switch (name)
        {
            case "Logo": Btn("Skip", Add<LogoController>("Logo").SkipLogo); break;
            case "Headphones": Btn("Skip", Add<HeadphonesController>("Headphones").SkipLogo); break;
            case "MainMenu":
                var menu = Add<MainMenuController>("Menu");
                menu.popup = Popup();
                Btn("Comic", menu.LoadComicScene);
                Btn("Store", menu.LoadDonationScene);
                Btn("Sos", menu.LoadSosScene);
                Btn("Prologo", menu.LoadPrologoScene);
                Btn("News", menu.OpenNews);
                var rays = Obj("LightRays");
                rays.AddComponent<Image>().material = new Material(null) { name = "LightRays" };
                rays.AddComponent<LightRays2DCanvas>();
                break;
            case "Sos": case "Prologo": Btn("Back", Add<MainMenuController>("Menu").LoadMenuScene); break;
            case "Store":
                var donation = Add<DonationController>("Donation");
                donation.popup = Popup();
                donation.input = Add<InputField>("Amount");
                donation.input.onEndEdit.AddListener(donation.onQuantityChange);
                foreach (var amount in new[] { 5, 10, 20 }) Btn("Donate" + amount, () => donation.fixedDonation(amount));
                Btn("Custom", donation.customDonation);
                break;
            case "Comic": BuildComic(); break;
            case "Wheel":
                new Shader("Hidden/Post FX/Motion Vectors");
                var wheel = Add<Rigidbody>("Wheel").gameObject.AddComponent<ExampleWheelController>();
                wheel.acceleration = 20;
                wheel.motionVectorRenderer = Add<Renderer>("MotionRenderer");
                wheel.motionVectorRenderer.material = new MaterialFactory().Get("Hidden/Post FX/Motion Vectors");
                break;
            default: Console.WriteLine("no scene named " + name); break;
        }
    }

    static void BuildComic()
    {
        var pag = Add<Pagination>("Pagination");
        pag.gameObject.AddComponent<Animator>();
        pages = new[] { "PreviousPageController", "ActivePageController", "NextPageController" }.Select(n => Add<PageController>(n, pag.transform)).ToArray();
        foreach (var p in pages) (p.page = Page(0)).transform.SetParent(p.transform);
        pag.previousPageController = pages[0];
        pag.activePageController = pages[1];
        pag.nextPageController = pages[2];
        var field = Add<TMP_InputField>("PageField");
        pag.pageText = field;
        var comic = Add<ComicController>("Comic");
        comic.pagination = pag;
        comic.activePageController = pages[1].gameObject;
        comic.pageInput = field;
        comic.popup = Popup();
        field.onEndEdit.AddListener(comic.onPageChange);
        comic.btnPlay = Btn("Play", comic.playAutoMode);
        comic.btnPause = Btn("Pause", comic.stopAutoMode);
        comic.btnNextStrip = Btn("NextStrip", comic.nextStrip);
        comic.btnPreviousStrip = Btn("PreviousStrip", comic.previousStrip);
        comic.btnNextPage = Btn("NextPage", comic.nextPage);
        comic.btnPreviousPage = Btn("PreviousPage", comic.previousPage);
        Btn("Go", comic.loadCustomPage);
        var canvas = Add<Canvas>("Canvas");
        canvas.gameObject.AddComponent<PinchZoom>().canvas = canvas;
        Add<ApplicationQuitController>("Quit").comicController = comic;
        pagination = pag;
        comicStarted = false;
        slideEnd = 0;
        watch = new (Animator, int, float)[3];
    }
}
