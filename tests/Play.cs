using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// The game as the start runs it: boot from the first scene, reach the title, start a stage.
static class Play
{
	public static shooterRoot Title(params string[] args)
	{
		// A fresh process: the game's own statics start from their defaults, as the clock does.
		MobsManager.timeToPeace = 0f;
		RandomStage.stageLevel = 0;
		BossDestiny.phaseNumber = 0;
		BossRoom.setName = null;
		Program.Boot(args);
		Host.RunSeconds(12);
		return Program.player;
	}

	// Stage N of the stage list, started from the title's menus as a player would (args: the start's, e.g. "--platform", "Android").
	public static shooterRoot Stage(int n = 0, params string[] args)
	{
		Title(args);
		Do("press ButtonSet_mission");
		Host.RunSeconds(3);
		Do("stage " + n);
		Do("press ButtonSet_start");
		Host.RunSeconds(6);
		return Program.player;
	}

	// One command of the start (see README), e.g. "key Space down".
	public static void Do(string line) { Program.Command(line.Split(' ')); }

	// Runs the action with the console captured and returns what it printed.
	public static string Log(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { action(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// The game's private fields, by name (an enum field takes its number).
	public static object Get(object o, string field) { return o.GetType().GetField(field, Any).GetValue(o); }
	public static void Set(object o, string field, object value)
	{
		FieldInfo f = o.GetType().GetField(field, Any);
		f.SetValue(o, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value);
	}
}
