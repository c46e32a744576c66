/*
 * Runs the ad-settings component against a local HTTP listener and checks the text its UILabel
 * shows and the static settings it parses. Each test starts a one-shot server and points the
 * component's private url at it. It then steps engine frames until the result appears. Console
 * output goes into a buffer for the test's lifetime, so logged failures can be waited on and
 * matched.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Job 20: the ad settings fetched over HTTP from a local listener.</summary>
public class AdsServerTests : GameTest, IDisposable
{
	/// <summary>
	/// The third line gives the first setting after its colon. The fourth gives the two offer-wall
	/// shares, the fifth the discount text and the sixth the three ad shares, as the first test's
	/// expected values show.
	/// </summary>
	const string Full = "QuasaRix\nv2\nadmob:ca-app-pub-42\n0.3;0.7\nHALF PRICE\n0.5;0.25;0.25\n";
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	public AdsServerTests()
	{
		Console.SetOut(log);
		EngineHost.LogToConsole = true;
	}

	/// <summary>
	/// Puts back the writer captured at construction before the shared cleanup, so later tests
	/// write to the real console again.
	/// </summary>
	void IDisposable.Dispose()
	{
		Console.SetOut(console);
		Dispose();
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static HttpListener Serve(int status, string body, out string url)
	{
		url = "http://localhost:" + FreePort() + "/";
		var listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		// Only the first request is answered, on a task continuation, with the given status and
		// body.
		listener.GetContextAsync().ContinueWith(t =>
		{
			t.Result.Response.StatusCode = status;
			t.Result.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
			t.Result.Response.Close();
		});
		return listener;
	}

	static UILabel Fetch(string url)
	{
		GameObject go = Scenes.Obj("AdsServer");
		UILabel label = go.AddComponent<UILabel>();
		var ads = go.AddComponent<QuasaRixAdsServerCtr>();
		// The private url is set through reflection right after the component is added and before
		// any frame is stepped.
		typeof(QuasaRixAdsServerCtr).GetField("url", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, url);
		return label;
	}

	static void Await(Func<bool> done)
	{
		var clock = Stopwatch.StartNew();
		// Real 5 ms pauses are needed because the response arrives on another thread. The loop
		// also stops on the first engine error or after 10 s, and the asserts below then tell
		// which.
		while (!done() && EngineHost.Errors.Count == 0 && clock.ElapsedMilliseconds < 10000)
		{
			EngineHost.Step(Frame);
			Thread.Sleep(5);
		}
		Assert.Empty(EngineHost.Errors);
		Assert.True(done());
	}

	/// <summary>
	/// This field order is the order of every expected array below. Untouched, the values read "",
	/// "", 1, 0, 1, 0, 0.
	/// </summary>
	static object[] Settings() => new[] { "ADMOB_ID", "DISCOUNT_STR", "OFFERWALL_TJ_PER", "OFFERWALL_SP_PER", "AD_FTGAMES_PER", "AD_CHARTBOOST_PER", "AD_APPLOVIN_PER" }
		.Select(n => typeof(QuasaRixAdsServerCtr).GetField(n, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null)).ToArray();

	[Fact]
	public void The_fetched_text_is_shown_and_its_ad_settings_parsed()
	{
		using HttpListener server = Serve(200, Full, out string url);
		UILabel label = Fetch(url);
		Await(() => label.text != "");
		Assert.Equal(Full, label.text);
		Assert.Equal(new object[] { "ca-app-pub-42", "HALF PRICE", 0.3f, 0.7f, 0.5f, 0.25f, 0.25f }, Settings());
	}

	[Fact]
	public void A_short_text_sets_the_settings_before_its_short_line_and_keeps_the_rest()
	{
		using HttpListener server = Serve(200, "QuasaRix\nv2\nadmob:ca-app-pub-42\n0.3\n", out string url);
		UILabel label = Fetch(url);
		// The fourth line holds one value, so reading the second share fails. The exception name
		// reaches the console log, while Await still requires no engine error.
		Await(() => log.ToString().Contains("IndexOutOfRange"));
		Assert.StartsWith("QuasaRix", label.text);
		// Only the values read before the failing line change, and every later setting keeps its
		// default.
		Assert.Equal(new object[] { "ca-app-pub-42", "", 0.3f, 0f, 1f, 0f, 0f }, Settings());
	}

	[Fact]
	public void A_server_error_or_a_refused_connection_keeps_every_default()
	{
		using HttpListener server = Serve(500, Full, out string url);
		UILabel failed = Fetch(url), refused = Fetch("http://localhost:" + FreePort() + "/");
		// Waits for the 500 to be logged and for the log to reach at least two newlines, which
		// gives the refused fetch time to report too.
		Await(() => log.ToString().Contains("500") && log.ToString().Split('\n').Length > 2);
		Assert.Equal("", failed.text);
		Assert.Equal("", refused.text);
		Assert.Equal(new object[] { "", "", 1f, 0f, 1f, 0f, 0f }, Settings());
	}
}
