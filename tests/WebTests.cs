/*
 * Tests the scripts that call the web, against an in-process server started once and shared, and
 * against addresses where nothing listens. Each test object points WEB_BASE_URL at that server in
 * its constructor and clears it on Dispose. Offline and Answering swap the variable in the middle
 * of a test. Every web call is followed by Engine.Step or Engine.Wait before its callbacks are
 * checked.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using SytaVel;
using UnityEngine;
using UnityEngine.UI;
using VelmeRel;
using Xunit;

/// <summary>The scripts that go to the web, against stubs/server (started once, in-process) and then offline.</summary>
public class WebTests : Fresh, IDisposable
{
    /// <summary>
    /// Lazy, so the server starts on first use only and is shared by every test that reads
    /// server.Value.
    /// </summary>
    internal static readonly Lazy<string> server = new Lazy<string>(() =>
    {
        int port = FreePort();
        // Finds the static non-public Main of type Server in the Server assembly by reflection,
        // and runs it on a background thread so it does not keep the test process alive.
        MethodInfo main = Type.GetType("Server, Server").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
        new Thread(() => main.Invoke(null, new object[] { new[] { port.ToString() } })) { IsBackground = true }.Start();
        // Polls by opening a TCP connection: up to 100 refusals are retried 50 ms apart (about 5
        // seconds), and the 101st SocketException escapes because the filter is then false.
        for (int i = 0; ; i++)
            try { new TcpClient("127.0.0.1", port).Dispose(); break; }
            catch (SocketException) when (i < 100) { Thread.Sleep(50); }
        return "http://127.0.0.1:" + port;
    });

    /// <summary>
    /// Binds to port 0 so the system assigns an unused loopback port, then reads the port and
    /// releases it for the caller.
    /// </summary>
    internal static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>A web server on a free port that answers its first request with the given body (status 200); its URL.</summary>
    internal static string Answering(string body)
    {
        // Answers only the first request: the callback writes the body, closes the response and
        // then closes the listener, so later requests to this URL find nothing listening.
        var web = new HttpListener();
        string url = "http://127.0.0.1:" + FreePort() + "/";
        web.Prefixes.Add(url);
        web.Start();
        web.BeginGetContext(r =>
        {
            HttpListenerContext c = web.EndGetContext(r);
            c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
            c.Response.Close();
            web.Close();
        }, null);
        return url;
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with WEB_BASE_URL on the
    /// shared server.
    /// </summary>
    public WebTests() { Environment.SetEnvironmentVariable("WEB_BASE_URL", server.Value); }
    /// <summary>
    /// Nothing listens on the freed port here, so requests to it fail to connect.
    /// </summary>
    static void Offline() { Environment.SetEnvironmentVariable("WEB_BASE_URL", "http://127.0.0.1:" + FreePort()); }
    /// <summary>
    /// Clears WEB_BASE_URL so that later tests do not inherit this address.
    /// </summary>
    void IDisposable.Dispose() { Environment.SetEnvironmentVariable("WEB_BASE_URL", null); Dispose(); }

    [Fact]
    public void WorldTimeHandsBackTheCurrentTime()
    {
        DateTime? time = null; string error = null;
        global::WorldTime.Instance.FetchUctTime(t => time = t, e => error = e);
        Engine.Step();
        // After one step, the time must fall between 5 seconds before now and 1 second after now.
        Assert.InRange(time.Value, DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow.AddSeconds(1));

        Offline();
        time = null;
        global::WorldTime.Instance.FetchUctTime(t => time = t, e => error = e);
        Engine.Step();
        Assert.Null(time);
        Assert.NotNull(error);

        // A 200 answer whose body is not a time must also come back only through the error
        // callback.
        Environment.SetEnvironmentVariable("WEB_BASE_URL", Answering("<html>Service busy</html>"));
        error = null;
        global::WorldTime.Instance.FetchUctTime(t => time = t, e => error = e);
        Engine.Step();
        Assert.Null(time);
        Assert.NotNull(error);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VelmeRelWorldTimeGivesTodaysDateInTehran()
    {
        DateTime? today = null; string error = null;
        // A JSON failure status is reported as an error rather than as a date.
        Environment.SetEnvironmentVariable("WEB_BASE_URL", Answering("{\"status\":\"FAILED\",\"message\":\"Invalid API key.\"}"));
        VelmeRel.WorldTime.GetTime(t => today = t, e => error = e);
        Engine.Step();
        Assert.Null(today);
        Assert.NotNull(error);
        Assert.Empty(Engine.Errors);

        Environment.SetEnvironmentVariable("WEB_BASE_URL", server.Value);
        VelmeRel.WorldTime.GetTime(t => today = t);
        Engine.Step();
        // The expected value is today's date in the Asia/Tehran zone, converted from UTC.
        Assert.Equal(TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Asia/Tehran").Date, today);
    }

    [Fact]
    public void ShopManagerTakesTheRatiosFromThePricesFile()
    {
        ShopManager shop = null;
        Engine.Build(() => { shop = Make<ShopManager>(); shop.PriceRatio = shop.ValueRatio = shop.GemValueRatio = 1; });
        // The wait runs under OnACommaLocale, so 0.75, 1.5 and 1.2 must be read the same where the
        // decimal separator is a comma.
        OnACommaLocale(() => Engine.Wait(1.1f));
        Assert.Equal((0.75f, 1.5f, 1.2f), (shop.PriceRatio, shop.ValueRatio, shop.GemValueRatio));

        Engine.Reset();
        Offline();
        Engine.Build(() => { shop = Make<ShopManager>(); shop.PriceRatio = shop.ValueRatio = shop.GemValueRatio = 1; });
        Engine.Wait(1.1f);
        // Offline, every ratio keeps the preset 1 and nothing is logged as an error.
        Assert.Equal((1f, 1f, 1f), (shop.PriceRatio, shop.ValueRatio, shop.GemValueRatio));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SytaVelProductListsTheOtherGamesAndCachesTheirPosters()
    {
        SytaVelProduct product = null;
        // The bundle id is mixed case yet matches com.studio.nightracer: that game stays in the
        // list but gets no image and no cached poster, while the other two are saved as id.png
        // under Data/SytaVel.
        Engine.Build(() => { product = Make<SytaVelProduct>(); product.bundleID = "Com.Studio.NightRacer"; });
        Engine.Wait(0.2f);
        Assert.Equal(new[] { "com.studio.puzzlegarden", "com.studio.nightracer", "com.studio.wordtower" }, product.Games.ConvertAll(g => g.id));
        Assert.Null(product.Games[1].image);
        Assert.True(File.Exists(Path.Combine(Data, "SytaVel", "com.studio.puzzlegarden.png")));
        Assert.True(File.Exists(Path.Combine(Data, "SytaVel", "com.studio.wordtower.png")));
        Assert.False(File.Exists(Path.Combine(Data, "SytaVel", "com.studio.nightracer.png")));
        Assert.True(SytaVelProduct.IsLoaded);

        Engine.Reset();
        Offline();
        Engine.Build(() => { product = Make<SytaVelProduct>(); product.bundleID = "Com.Studio.NightRacer"; });
        Engine.Wait(0.2f);
        // Offline, the list is empty and IsLoaded stays false.
        Assert.Empty(product.Games);
        Assert.False(SytaVelProduct.IsLoaded);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The billing part of the managers prefab: Alraren with HamrahAval and CharkhooneIAP.</summary>
    static Alraren Billing()
    {
        Alraren alraren = null;
        Engine.Build(() =>
        {
            var go = new GameObject("Managers");
            go.AddComponent<CyvarexHelper>();
            HamrahAval hamrah = go.AddComponent<HamrahAval>();
            hamrah.CodePanel = new GameObject("CodePanel");
            hamrah.WaitingPanel = new GameObject("WaitingPanel");
            hamrah.ConfirmText = new GameObject("ConfirmText").AddComponent<Text>();
            hamrah.ConfirmLable = new GameObject("ConfirmLable").AddComponent<Text>();
            alraren = go.AddComponent<Alraren>();
            alraren.iap = go.AddComponent<CharkhooneIAP>();
            alraren.iap.dailySubscriptionItem = "daily";
            alraren.waitOverlay = new GameObject("WaitOverlay");
            alraren.url = "https://billing.example/api";
            alraren.IsFreeFor48Hours = false;
        });
        Engine.Step();
        return alraren;
    }

    [Fact]
    public void HamrahAvalSubscribesConfirmsAndReadsTheStatusUnsubscribed()
    {
        HamrahAval hamrah = Billing().GetComponent<HamrahAval>();
        bool? done = null, subscribed = null, mci = null; string error = null;
        hamrah.Subscribe("09120000000", d => done = d, e => error = e);
        Engine.Step();
        // Subscribe shows the code panel, and ConfirmCode then reads the code from ConfirmText.
        Assert.True(hamrah.CodePanel.activeSelf);
        hamrah.ConfirmText.text = "1234";
        hamrah.ConfirmCode();
        Engine.Step();
        // Code 1234 is refused, so the callback gets false.
        Assert.False(done);
        hamrah.GetStatus("09120000000", s => subscribed = s, m => mci = m, e => error = e);
        Engine.Step();
        // The status call reports not subscribed and true for the mci flag, with no error.
        Assert.Equal((false, true), (subscribed, mci));
        Assert.Null(error);
        Assert.False(Alraren.IsRegistered);

        // Offline, ConfirmCode and Subscribe both report false, Subscribe and GetStatus also call
        // their error callbacks, and nothing is logged as an error.
        Offline();
        done = null;
        hamrah.ConfirmCode();
        Engine.Step();
        Assert.False(done);
        done = null;
        hamrah.Subscribe("09120000000", d => done = d, e => error = e);
        Engine.Step();
        Assert.False(done);
        Assert.NotNull(error);
        error = null;
        hamrah.GetStatus("09120000000", s => subscribed = s, m => mci = m, e => error = e);
        Engine.Step();
        Assert.NotNull(error);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AlrarenCancelsTheSubscription()
    {
        Billing();
        // The registered flag and the number are set by hand before the cancel.
        Alraren.IsRegisteredInServer = true;
        Alraren.PhoneNumber = "09350000000";
        bool done = false; string error = null;
        Alraren.CancelSubscribtion(() => done = true, e => error = e);
        Engine.Step();
        Assert.True(done);
        Assert.Null(error);
        // A successful cancel calls done and leaves the user unregistered.
        Assert.False(Alraren.IsRegistered);

        Offline();
        Alraren.IsRegisteredInServer = true;
        Alraren.PhoneNumber = "09350000000";
        done = false;
        Alraren.CancelSubscribtion(() => done = true, e => error = e);
        Engine.Step();
        Assert.False(done);
        Assert.NotNull(error);
        // Offline, the cancel fails through the error callback and the user stays registered.
        Assert.True(Alraren.IsRegistered);
        Assert.Empty(Engine.Errors);
    }
}
