using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

// Jobs J1, J2, J3, J5, J6 and J10: the engine-only classes on the stand-in's frame loop.
public class EngineJobsTests
{
	// Runs the action with the console captured and returns what it printed.
	static string Console_(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		// The finally restores the console even when the action throws, so a failed test leaves no
		// redirect behind.
		try { action(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	// Runs the action with a fresh temporary folder (or the given one) as the current directory.
	static void InFolder(string dir, Action action)
	{
		string old = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(dir);
		// The old directory is restored in a finally, since the current directory is process-wide
		// and other tests read relative paths.
		try { action(); } finally { Directory.SetCurrentDirectory(old); }
	}

	static string TempDir()
	{
		// "N" gives 32 hex digits without dashes, so each call gets its own folder.
		string d = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(d);
		return d;
	}

	[Fact]
	public void J1_XMLTest_prints_weapon_entry_3()
	{
		Host.Reset();
		string output = Console_(() => InFolder(Host.ProjectRoot, () =>
		{
			// XMLTest reads its file by a relative path, hence the project root as current
			// directory.
			new GameObject("XML").AddComponent<XMLTest>();
			Host.RunFrames(1);
		}));
		Assert.Contains("Railgun/90/2/9/", output);
	}

	[Fact]
	public void J1_getters_throw_before_a_load_and_out_of_range_and_an_empty_root_keeps_the_last_load()
	{
		Host.Reset();
		// Clears the private static list through reflection to reproduce the state before any
		// load.
		typeof(XMLParser).GetField("gunNames", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Assert.Throws<NullReferenceException>(() => XMLParser.Name(0));
		XMLParser.Parse(Path.Combine(Host.ProjectRoot, "theXml.xml"));
		Assert.Throws<IndexOutOfRangeException>(() => XMLParser.Weight(5));
		string empty = Path.Combine(TempDir(), "empty.xml");
		File.WriteAllText(empty, "<?xml version=\"1.0\"?><weapons></weapons>");
		// A root with no children leaves the previous load in place, so entry 3 still reads
		// Railgun.
		XMLParser.Parse(empty);
		Assert.Equal("Railgun", XMLParser.Name(3));
		Assert.Equal("9", XMLParser.Weight(3));
	}

	[Fact]
	public void J2_LoadChatData_keeps_each_childs_inner_text()
	{
		Host.Reset();
		string file = Path.Combine(TempDir(), "chat.xml");
		File.WriteAllText(file, "<?xml version=\"1.0\"?><chats><chat>Hello.</chat><chat>Run, <b>now</b>!</chat></chats>");
		XMLParser.LoadChatData(file);
		// InnerText joins the text of nested elements, so "<b>now</b>" comes back as plain "now".
		Assert.Equal(new[] { "Hello.", "Run, now!" }, XMLParser.chatDatas);
	}

	[Fact]
	public void J3_XMLTest130408_writes_the_template()
	{
		Host.Reset();
		string dir = TempDir();
		InFolder(dir, () =>
		{
			// The script writes test130408.xml into the current directory, which is why it runs
			// inside a temporary folder.
			new GameObject("XML").AddComponent<XMLTest130408>();
			Host.RunFrames(1);
		});
		XmlDocument doc = new XmlDocument();
		doc.Load(Path.Combine(dir, "test130408.xml"));
		XmlElement root = doc.DocumentElement;
		Assert.Equal("segments", root.Name);
		Assert.Equal(new[] { "segment0", "segment1" }, root.ChildNodes.Cast<XmlNode>().Select(n => n.Name));
		foreach (XmlNode seg in root.ChildNodes)
		{
			Assert.Equal(new[] { "refLookDir", "refUpDir", "chainLength", "origRotations" }, seg.ChildNodes.Cast<XmlNode>().Select(n => n.Name));
			Assert.Equal(new[] { "origRotation0", "origRotation1", "origRotation2", "origRotation3" }, seg["origRotations"].ChildNodes.Cast<XmlNode>().Select(n => n.Name));
		}
	}

	[Fact]
	public void J5_padDirecting_turns_the_needle_by_the_target_yaw()
	{
		Host.Reset();
		GameObject target = new GameObject("Player");
		target.transform.rotation = Quaternion.Euler(0f, 70f, 0f);
		GameObject needle = new GameObject("Needle");
		// The needle stays inactive until target and offset are set, so the script's first run
		// already has both.
		needle.SetActive(false);
		needle.transform.rotation = Quaternion.Euler(10f, 20f, 5f);
		padDirecting pad = needle.AddComponent<padDirecting>();
		pad.target = target.transform;
		pad.rotationOffset = 15f;
		needle.SetActive(true);
		Host.RunFrames(1);
		// z is the target yaw plus the offset, 70 + 15 = 85; x and y keep 10 and 20. Then 200 + 15
		// = 215.
		AssertAngles(new Vector3(10f, 20f, 85f), needle.transform.eulerAngles);
		target.transform.rotation = Quaternion.Euler(0f, 200f, 0f);
		Host.RunFrames(1);
		AssertAngles(new Vector3(10f, 20f, 215f), needle.transform.eulerAngles);
	}

	[Fact]
	public void J5_padDirecting_logs_error_without_a_target()
	{
		Host.Reset();
		string output = Console_(() =>
		{
			new GameObject("Needle").AddComponent<padDirecting>();
			Host.RunFrames(1);
		});
		// Only the first printed line is checked, so later output does not matter.
		Assert.Equal("error", output.Split('\n')[0].Trim());
	}

	[Fact]
	public void J6_Rotate_130726test_turns_30_degrees_about_up_each_second()
	{
		Host.Reset();
		GameObject go = new GameObject("Rotator");
		string output = Console_(() =>
		{
			go.AddComponent<Rotate_130726test>();
			Host.RunFrames(1);
			Assert.Equal(30f, go.transform.eulerAngles.y, 3);
			Host.RunSeconds(2f);
		});
		Assert.Equal(90f, go.transform.eulerAngles.y, 3);
		// Each printed line is the y angle after a turn; rounding to three places absorbs float
		// drift, and parsing is culture-invariant.
		Assert.Equal(new[] { 30f, 60f, 90f }, output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(s => (float)Math.Round(float.Parse(s, System.Globalization.CultureInfo.InvariantCulture), 3)));
	}

	[Fact]
	public void J10_UISplashScreen_DestroySelf_removes_the_splash_at_the_end_of_the_frame()
	{
		Host.Reset();
		GameObject splash = new GameObject("SplashScreen");
		GameObject logo = new GameObject("BBR_Logo");
		logo.transform.parent = splash.transform;
		UISplashScreen s = splash.AddComponent<UISplashScreen>();
		s.BBR_Logo = logo;
		Host.RunFrames(1);
		// The destroy waits for the end of the frame, so the splash and its logo are still found
		// right after the call.
		s.DestroySelf();
		Assert.True(splash != null && GameObject.Find("SplashScreen/BBR_Logo") != null);
		Host.RunFrames(1);
		Assert.True(splash == null && logo == null && GameObject.Find("SplashScreen") == null);
	}

	static void AssertAngles(Vector3 expected, Vector3 actual)
	{
		// Compares the Euler triples as given, with a total error under 0.001.
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
	}
}
