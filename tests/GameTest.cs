// Runs the game as the start does: the same scenes, the phone SDK stand-in, frames of game time.
// Each test is a fresh player on its own data folder; the game server stand-in runs in-process on a
// loopback port, reached through the proxy setting as the README's http_proxy does.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected SdkActivity Sdk;
    protected ServerState Server;
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    WebApplication app;

    protected GameTest()
    {
        Debug.Output = TextWriter.Null;
        Application.platform = RuntimePlatform.Android;
        Application.systemLanguage = SystemLanguage.English;
        ServerDown();
    }

    /// <summary>Starts the game: the start scene, then its splash, as the player sees it.</summary>
    protected void Start(bool throughSplash = true)
    {
        Engine.Reset();
        ResetGameStatics();
        Application.persistentDataPath = DataPath;
        Sdk = SdkActivity.Install();
        Scenes.Register();
        Engine.LoadFirstScene("start");
        if (throughSplash) Wait(2.5f);
    }

    /// <summary>The game's static state starts over, as in a new process.</summary>
    static void ResetGameStatics()
    {
        foreach (var (field, value) in Pristine.Value) field.SetValue(null, Copy(value));
    }

    static readonly Lazy<(FieldInfo, object)[]> Pristine = new Lazy<(FieldInfo, object)[]>(() =>
        typeof(Game).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t =>
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            })
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, Copy(f.GetValue(null)))).ToArray());

    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        if (value is System.Collections.IDictionary dictionary)
        {
            var copy = (System.Collections.IDictionary)Activator.CreateInstance(value.GetType());
            foreach (System.Collections.DictionaryEntry e in dictionary) copy[e.Key] = Copy(e.Value);
            return copy;
        }
        if (value is System.Collections.IList list && !(value is Array))
        {
            var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) copy.Add(Copy(item));
            return copy;
        }
        return value;
    }

    protected void ServerUp()
    {
        if (app == null)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new ServerState();
            app = GameServerApp.Create("http://127.0.0.1:" + port, Server);
            app.StartAsync().Wait();
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        }
    }

    /// <summary>A proxy that answers nothing: the server is unreachable.</summary>
    protected static void ServerDown() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9"); }

    protected static void Wait(float seconds) { Engine.Run(seconds); }
    protected static void Frame() { Engine.Step(); }

    /// <summary>Runs frames until the condition holds, for at most the given game time.</summary>
    protected static bool WaitUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i * Engine.FrameTime < seconds; i++)
        {
            if (condition()) return true;
            Frame();
        }
        return condition();
    }

    protected static void Click(string path)
    {
        string result = Program.Click(path);
        Assert.True(result.StartsWith("clicked"), result);
    }

    protected static GameObject Find(string path)
    {
        GameObject go = Engine.Lookup(path);
        Assert.True(go != null, "nothing at " + path);
        return go;
    }

    protected static bool Shown(string path)
    {
        GameObject go = Engine.Lookup(path);
        return go != null && go.activeInHierarchy && go.transform.lossyScale.x != 0;
    }

    protected static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }

    protected static string ScreenText() { return Program.Screen(); }

    /// <summary>Picks a mode card in the hall: 0 mountain, 1 island, 2 castle.</summary>
    protected static void PickMode(int card)
    {
        Click("Canvas/BtnTollGate");
        Wait(0.5f);
        Click("Canvas/PopupTollGate/ScrollView/Content/ItemTollGate(Clone)[" + card + "]");
        Wait(0.5f);
    }

    /// <summary>Signs in (offline unless the server is up) and picks a mode card.</summary>
    protected void ToHallWithMode(int card)
    {
        Start();
        GuestSignIn();
        Click("Canvas/PopupGoodNews/btnClose");
        PickMode(card);
    }

    protected static Game Game { get { return GameManager.GetSingleton().game; } }
    protected static Transform Character { get { return GameManager.GetSingleton().characterCtrl.transform; } }

    /// <summary>Starts a round from the hall and waits until the character can jump.</summary>
    protected static void PlayRound()
    {
        Click("Canvas/BtnStart");
        Wait(4.5f);
    }

    protected void StartRound(int card)
    {
        ToHallWithMode(card);
        PlayRound();
    }

    /// <summary>An online island round: one landing, then a side hit; the game-over panel has opened.</summary>
    protected void OnlineRoundOverAfterOnePoint(int adType)
    {
        ServerUp();
        Server.Ads = new[] { adType, 15 };
        StartRound(1);
        Transform cubes = Find("CubeContent").transform;
        JumpOnto(cubes.GetChild(0).gameObject);
        GameObject next = cubes.GetChild(1).gameObject;
        next.tag = "cubeObj";
        next.transform.position = new Vector3(next.transform.position.x, Character.position.y, 0);
        Character.SendMessage("OnCollisionEnter", new Collision(next));
        Wait(3);
    }

    /// <summary>
    /// Plays the physics engine's part: a tap, then, once the jump is coming down, the contact with
    /// the given floor or block.
    /// </summary>
    protected static void JumpOnto(GameObject floor)
    {
        floor.tag = "cubeObj";
        Engine.Tap();
        for (int i = 0; i < 100 && Up(); i++) Frame();
        Frame();
        Character.SendMessage("OnCollisionEnter", new Collision(floor));
    }

    static bool Up()
    {
        var cube = Character.GetComponent<CharacterCtrlCube>();
        var castle = Character.GetComponent<CharacterCtrlCastle>();
        return cube.enabled ? cube.isUp : castle.isUp;
    }

    /// <summary>Signs in with the guest button and lets the answers arrive.</summary>
    protected void GuestSignIn()
    {
        Click("Canvas/PopupLogin/View/BtnGuest");
        Wait(1);
    }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.Errors);
        Engine.Reset();
        app?.StopAsync().Wait();
        ServerDown();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
