/*
 * Runs the game's scenes in a test host by scripted commands and asserts what the player would
 * see: scene changes, the comic reader's page and strip, audio, the stored page, camera
 * letterboxing, pinch zoom, a spinner, materials and a donation flow against a local payment stub.
 * Run swaps the console for a per-test writer, starts a scene and feeds commands. Do sends more
 * commands to the same session, and the static helpers read state back from live objects by name.
 * Tests run one at a time because they share the host, the console and process environment
 * variables.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a fresh writer. A second Run
    /// in the same test keeps appending to it.
    /// </summary>
    StringWriter output = new StringWriter();

    /// <summary>
    /// Returns the same writer each time, so output checks see everything logged since the test
    /// began, not only this run.
    /// </summary>
    StringWriter Run(string scene, params string[] commands)
    {
        Console.SetOut(output);
        Host.Start(scene);
        Do(commands);
        return output;
    }

    /// <summary>
    /// Commands go to the host in the order given. Later assertions rely on the waits and clicks
    /// before them having already run.
    /// </summary>
    static void Do(params string[] commands) => Array.ForEach(commands, Host.Do);

    /// <summary>
    /// First throws if no object has that name, so a missing object fails the test instead of
    /// returning null.
    /// </summary>
    static GameObject Find(string name) => Engine.Objects().First(g => g.name == name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static ComicController Comic => Get<ComicController>("Comic");
    static int Page => Get<Pagination>("Pagination").activePage;
    /// <summary>
    /// Reads the "strip" integer from the first Animator under ActivePageController, which is the
    /// page now shown.
    /// </summary>
    static int Strip => Find("ActivePageController").GetComponentInChildren<Animator>().GetInteger("strip");
    static AudioSource Sound => Find("ActivePageController").GetComponentInChildren<AudioSource>();
    static bool Open(string button) => Get<Button>(button).interactable;

    public JobTests()
    {
        // Each test gets its own new temp folder as its data path, so a page saved by one test
        // never shows up in another. ResumesWhereLeft therefore saves and reloads inside a single
        // test.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    }

    [Fact]
    public void SplashWaitsThenSkips()
    {
        // The wait of 4.9 and the following 0.2 bracket a splash switch at about 5 seconds.
        Run("Logo", "wait 4.9");
        Assert.Equal("Logo", Host.scene);
        Do("wait 0.2");
        Assert.Equal("Headphones", Host.scene);
        Do("click Skip", "wait 0.1");
        Assert.Equal("MainMenu", Host.scene);

        // The second half checks the timer when the Logo object is disabled for 6 seconds. After
        // the object is re-enabled and gets ModeSelect, the switch still needs the full 5 seconds.
        Run("Logo");
        Find("Logo").SetActive(false);
        Do("wait 6");
        Find("Logo").SetActive(true);
        Do("send Logo ModeSelect", "wait 4.9");
        Assert.Equal("Logo", Host.scene);
        Do("wait 0.2");
        Assert.Equal("Headphones", Host.scene);
    }

    [Fact]
    public void MainMenuLoadsEachScene()
    {
        // Sleep timeout is reset first, so NeverSleep afterwards must have been set by the menu.
        Screen.sleepTimeout = 0;
        var o = Run("MainMenu", "click News");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Contains("OpenURL: https://news.example/", o.ToString());
        foreach (var scene in new[] { "Store", "Sos", "Prologo" })
        {
            Run("MainMenu", "click " + scene, "wait 0.1");
            Assert.Equal(scene, Host.scene);
        }
        Do("click Back", "wait 0.1");
        Assert.Equal("MainMenu", Host.scene);
        Do("click Comic");
        Assert.True(Find("Popup").activeSelf);
        Do("wait 0.1");
        Assert.Equal("Comic", Host.scene);
    }

    [Fact]
    public void AutoModeReadsOneStripAtATime()
    {
        Run("Comic");
        Assert.True(Comic.autoMode);
        Assert.False(Open("Play") || Open("NextStrip") || Open("PreviousStrip") || Open("NextPage") || Open("PreviousPage"));
        Do("wait 1.5");
        Assert.True(Sound.isPlaying);
        Do("wait 2.7");
        Assert.Equal(1, Strip);
        Do("wait 0.2");
        Assert.Equal(2, Strip);
        // Seeded with "1:2" because strip 2 of page 1 was just asserted. The loop logs each new
        // page:strip pair over 13 seconds of 0.1 steps.
        var seen = new[] { "1:2" }.ToList();
        for (var i = 0; i < 130; i++)
        {
            Do("wait 0.1");
            if (seen.Last() != Page + ":" + Strip) seen.Add(Page + ":" + Strip);
        }
        // The expected sequence moves from strip 3 of page 1 to page 2 with the strip still 3,
        // then restarts at 0.
        Assert.Equal(new[] { "1:2", "1:3", "2:3", "2:0", "2:1", "2:2" }, seen);
    }

    [Fact]
    public void PauseAndPlay()
    {
        Run("Comic", "wait 1.5", "click Pause");
        Assert.False(Comic.autoMode || Sound.isPlaying);
        Assert.True(Open("Play") && Open("NextStrip") && Open("NextPage"));
        Do("wait 4");
        Assert.Equal(1, Strip);

        Do("click Play");
        Assert.Equal(2, Strip);

        Do("wait 0.3", "click Pause", "click PreviousStrip", "wait 0.6");
        Assert.True(Sound.isPlaying);
        Do("click Play", "wait 2");
        Assert.Equal(1, Strip);
        Do("wait 0.3");
        Assert.Equal(2, Strip);

        Do("click Pause", "click NextStrip", "wait 2.6");
        Assert.False(Sound.isPlaying);
        Do("click Play", "wait 0.5");
        Assert.Equal(3, Strip);
        Assert.True(Sound.isPlaying);
    }

    [Fact]
    public void ManualReadingStaysWithinTheBook()
    {
        Run("Comic", "click Pause", "click NextStrip");
        Assert.Equal(1, Strip);
        Assert.False(Open("NextStrip"));
        Do("wait 0.6", "click NextPage");
        Assert.Equal(2, Page);
        Do("wait 1.9");
        Assert.False(Open("PreviousPage"));
        Do("wait 0.2", "click PreviousPage", "wait 2.1", "click PreviousPage");
        Assert.Equal(1, Page);
        Do("wait 2.1", "click NextPage", "wait 2.1", "click PreviousStrip", "wait 0.6");
        Assert.Equal(0, Strip);
        Do("click PreviousStrip");
        Assert.Equal(1, Page);

        Do("type PageField 54", "click Go", "wait 3.1", "click NextPage");
        Assert.Equal(54, Page);
    }

    [Fact]
    public void GoToPage()
    {
        Run("Comic", "type PageField 99");
        // Typing 99 is expected to show 54 and typing a non-number to show 1, which points to 54
        // as the last page.
        Assert.Equal("54", Get<TMPro.TMP_InputField>("PageField").text);
        Do("type PageField x");
        Assert.Equal("1", Get<TMPro.TMP_InputField>("PageField").text);
        Do("type PageField 7", "click Go");
        Assert.True(Find("Popup").activeSelf);
        Assert.False(Comic.autoMode || Open("Play"));
        Do("wait 0.9");
        Assert.Equal(1, Page);
        Do("wait 0.2");
        Assert.Equal(7, Page);
        Assert.False(Find("Popup").activeSelf || Open("Play"));
        Do("wait 2");
        Assert.True(Open("Play"));

        // A Go with an empty field is expected to land on page 1.
        Do("type PageField", "click Go", "wait 1.1");
        Assert.Equal(1, Page);
    }

    [Fact]
    public void ResumesWhereLeft()
    {
        Run("Comic", "type PageField 9", "click Go", "wait 1.1", "focus false");
        Assert.False(Comic.autoMode);
        Run("Comic");
        Assert.Equal(9, Page);
    }

    [Fact]
    public void StoredPageFallsBackToOne()
    {
        // The constant is appended straight onto the data path, so it must supply its own
        // separator.
        var file = Application.persistentDataPath + Properties.STORAGE_PAGE_PATH;
        Assert.Equal(1, StorageController.loadPage());
        // A 2-byte file is too short for an int. 55 is one past the last page of 54. Both are
        // expected to give page 1, the same as having no file.
        File.WriteAllBytes(file, new byte[2]);
        Assert.Equal(1, StorageController.loadPage());
        File.WriteAllBytes(file, BitConverter.GetBytes(55));
        Assert.Equal(1, StorageController.loadPage());
    }

    [Fact]
    public void LastPageLeadsToStore()
    {
        // On the last page the first click on Button leaves the scene as it is. The second one,
        // 0.6 seconds later, opens the Store.
        Run("Comic", "type PageField 54", "click Go", "wait 1.5", "click Button", "wait 0.1");
        Assert.Equal("Comic", Host.scene);
        Do("wait 0.5", "click Button", "wait 0.1");
        Assert.Equal("Store", Host.scene);
    }

    [Fact]
    public void PageAnimationEvents()
    {
        Run("Comic", "click Pause", "send Page1(Clone) SetShowTrue", "send Page1(Clone) SetClearTrue",
            "send Page1(Clone) SetStrip 3", "send Page1(Clone) SetExplosionColor 2", "send Page1(Clone) playAudioPage 0");
        var p = Find("ActivePageController").GetComponentInChildren<Animator>().parameters;
        // Parameters are looked up by name and compared boxed, so the bools and ints must match in
        // both type and value.
        Assert.Equal(new object[] { true, true, 3, 2 }, new[] { "show", "clear", "strip", "ExplosionColor" }.Select(k => p[k]));
        Assert.True(Sound.isPlaying);
        // playAudioPage starts sound without setting currentAudio. Only playAudio sets it, as
        // checked below.
        Assert.Null(Comic.currentAudio);
        Do("send Page1(Clone) stopAudio 0");
        Assert.False(Sound.isPlaying);
        Do("send Page1(Clone) playAudio 0");
        Assert.True(Sound.isPlaying);
        Assert.Same(Sound, Comic.currentAudio);
    }

    /// <summary>
    /// For 1920x1080, a 9:16 area is 1080×9/16 = 607.5 px wide, and 607.5/1920 gives w 0.316,
    /// centred at x = (1−0.316)/2 = 0.342. For 1080x2400, the height is 1080×16/9 = 1920, and
    /// 1920/2400 gives h 0.8 with y 0.1.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, 0.342, 0, 0.316, 1)]
    [InlineData(1080, 2400, 0, 0.1, 1, 0.8)]
    [InlineData(1536, 2048, 0, 0, 1, 1)]
    public void CameraKeepsNineBySixteen(int width, int height, double x, double y, double w, double h)
    {
        Console.SetOut(output);
        Host.Start("Logo", width, height);
        var r = Get<Camera>("Camera").rect;
        // Values are rounded to 3 places so float error in the rect does not fail the check.
        Assert.Equal(new[] { x, y, w, h }, new double[] { r.x, r.y, r.width, r.height }.Select(v => Math.Round(v, 3)));
    }

    [Fact]
    public void PinchZooms()
    {
        // Each touch command gives two touches as position and delta pairs. The first moves them
        // apart, and the second moves them together hard enough that the scale is expected to be
        // exactly 0.1.
        Run("Comic", "touch 100 100 -10 -10 300 300 10 10");
        Assert.Equal(15.14, Get<Canvas>("Canvas").scaleFactor, 2);
        Do("touch 200 200 -100 -100 200 200 100 100");
        Assert.Equal(0.1f, Get<Canvas>("Canvas").scaleFactor);
    }

    [Fact]
    public void SpinnerWaitsThenTurns()
    {
        Run("Comic");
        Find("Popup").SetActive(true);
        Do("wait 0.9");
        var ring = Get<Image>("Popup");
        Assert.Equal(1, ring.fillAmount);
        Assert.Equal(0, Find("Popup").transform.eulerAngles.z);
        Do("wait 0.6");
        Assert.InRange(Find("Popup").transform.eulerAngles.z, 190, 210);
        Assert.InRange(ring.fillAmount, 0.5, 0.9);
        var least = 1f;
        // Keeps the smallest fill seen over 5 seconds. The final check wants the fill to drop to
        // near 0 and then grow again.
        for (var i = 0; i < 250; i++, least = Math.Min(least, ring.fillAmount)) Do("wait 0.02");
        Assert.True(least <= 0.02 && ring.fillAmount > least);
    }

    [Fact]
    public void LightRaysGetTheirOwnMaterial()
    {
        Run("MainMenu");
        Assert.Equal("LightRays(Clone)", Get<Image>("LightRays").material.name);
    }

    [Fact]
    public void WheelSpinsWithTheArrows()
    {
        Run("Wheel", "key UpArrow", "wait 0.5");
        // Reads the shader float each time because the value changes between waits.
        Func<float> amount = () => Get<Renderer>("MotionRenderer").material.GetFloat("_MotionAmount");
        Assert.Equal(0.1, amount(), 2);
        Do("wait 1");
        Assert.Equal(0.25f, amount());
        Do("key DownArrow", "wait 3");
        Assert.Equal(-0.25f, amount());
    }

    [Fact]
    public void MaterialFactoryMakesOnePerShader()
    {
        // The shader has to exist before the factory asks for it. An unknown name is expected to
        // throw ArgumentException.
        new Shader("Hidden/Post FX/Uber");
        var factory = new MaterialFactory();
        var material = factory.Get("Hidden/Post FX/Uber");
        Assert.Same(material, factory.Get("Hidden/Post FX/Uber"));
        Assert.Equal("PostFX - Uber", material.name);
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/None"));
        factory.Dispose();
        // Unity objects convert to false once destroyed, so this checks that Dispose destroyed the
        // cached material.
        Assert.False(material);
    }

    static PayPalStub PayPal(string clientId, string secret)
    {
        // The client reads its endpoint from this variable, so the stub port and the URL must
        // match.
        Environment.SetEnvironmentVariable("PAYPAL_API_URL", "http://127.0.0.1:5091");
        return new PayPalStub(5091, clientId, secret);
    }

    [Fact]
    public void DonatesThroughPayPal()
    {
        var payPal = PayPal(Properties.PaypalProperties.clientID, Properties.PaypalProperties.secret);
        try
        {
            var o = Run("Store", "click Donate10");
            Assert.True(Find("Popup").activeSelf);
            Do("wait 0.1");
            // Single makes sure exactly one payment was created. The opened URL must carry its id.
            var id = payPal.payments.Keys.Single();
            Assert.Equal("10 EUR", payPal.payments[id]);
            Assert.Matches("OpenURL: .*paymentId=" + id, o.ToString());
            Assert.False(Find("Popup").activeSelf);
            Do("type Amount 3", "click Custom", "wait 0.1");
            // Typing 3 and clicking Custom is expected to record a 5 EUR payment.
            Assert.Contains("5 EUR", payPal.payments.Values);
        }
        finally { payPal.Stop(); }
    }

    [Fact]
    public void DonationErrors()
    {
        // Credentials that don't match the stub are expected to make the donation fail with a 401.
        // No popup stays open and no URL is opened.
        var payPal = PayPal("someone", "else");
        try
        {
            var o = Run("Store");
            // Here the amount is set straight on the text property rather than typed, and no token
            // request is expected from it.
            Get<InputField>("Amount").text = "3";
            Do("click Custom");
            Assert.DoesNotContain("GET TOKEN", o.ToString());
            Do("click Donate5", "wait 0.1");
            Assert.Contains("Error: ERROR AL DONAR: 401", o.ToString());
            Assert.False(Find("Popup").activeSelf);
            Assert.DoesNotContain("OpenURL", o.ToString());
        }
        finally { payPal.Stop(); }
    }
}
