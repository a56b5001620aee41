// The start: does Unity's part for the gameplay scene and no more. It builds in code the scene the
// scripts expect, runs its frames and delivers what the physics and the player would, one event a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
	const float frameLength = 0.02f;
	/// <summary>
	/// How many objects Fill makes for each GameObject[] field, keyed by field name. An array field
	/// missing here makes Fill throw KeyNotFoundException during setup, before the line loop and
	/// outside its catch.
	/// </summary>
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
	{
		["pozObjArray"] = 7, ["vehicleArray"] = 6, ["signalLight"] = 4, ["stopPos"] = 15, ["train"] = 9, ["fountain"] = 2, ["destroyObj"] = 1,
	};
	/// <summary>
	/// Array fields whose elements start active; the elements of every other array field start
	/// hidden.
	/// </summary>
	static readonly string[] markers = { "pozObjArray", "vehicleArray", "stopPos" };
	/// <summary>
	/// Single GameObject fields that start hidden, so GameObject.Find misses them until a script
	/// turns them on.
	/// </summary>
	static readonly string[] hidden = "lvlComplete lvlFail cam hand speedLimit failSound stayCircle success tryAgain".Split(' ');
	/// <summary>
	/// One trigger object is made for each tag and tagged with its own name; enter, exit, hit and
	/// stay each name one of these.
	/// </summary>
	static readonly string[] tags = "midPoint destroycam speedLimitIn speedLimitOut dumy1 dumy2 dumy3 dumy4 dumy5 dumy6 pickStop stop over".Split(' ');
	/// <summary>
	/// Counts the objects Make creates and sets each one's x, so every spot is distinct and tests
	/// can match a clone's position to the spot it was placed on. Play resets it so each run places
	/// objects the same way.
	/// </summary>
	static int placed;

	static void Main(string[] args) => Play(int.Parse(args[0]), Console.In, Console.Out);

	public static void Play(int level, TextReader input, TextWriter output)
	{
		Console.SetOut(output);
		Host.Clear();
		placed = 0;
		// Sets every public static field of AppController back to zero or false, since those
		// fields persist between Play calls in one process. Convert.ChangeType(0, typeof(bool))
		// yields false.
		foreach (var field in typeof(AppController).GetFields())
			field.SetValue(null, Convert.ChangeType(0, field.FieldType));
		AppController.GoToLevel = level;

		var player = Make("player", false);
		player.AddComponent<Rigidbody>();
		var controller = Fill(player.AddComponent<GamePlayController>());
		controller.countVal = 1;
		Fill(Make("spawner", false).AddComponent<Spawner>());
		foreach (var name in new[] { "stopcam", "fire", "midPt" })
			Make(name, false);
		var triggers = tags.ToDictionary(t => t, t => { var o = Make(t, false); o.tag = t; return o.AddComponent<Collider>(); });

		// Snapshot of active objects that Run compares against; anything made or shown after this
		// point is listed as added on the first line.
		var seen = Host.objects.Where(o => o.activeSelf).ToList();
		// Runs the frames, delivering any touch before each frame's scripts, then writes one line:
		// the speedometer text, then +name for each object newly active or created (with its
		// position if it is a clone), then -name for each one hidden or destroyed, e.g. "0
		// +mainCamera -stopcam".
		void Run(int frames, Action touch = null)
		{
			for (var i = 0; i < frames; i++)
			{
				touch?.Invoke();
				Host.Frame(frameLength);
			}
			var now = Host.objects.Where(o => o.activeSelf).ToList();
			output.WriteLine(string.Join(" ", now.Except(seen)
				.Select(o => "+" + o.name + (o.name.EndsWith("(Clone)") ? " at " + o.transform.position : ""))
				.Concat(seen.Except(now).Select(o => "-" + o.name))
				.Prepend(controller.speedCount.text)));
			seen = now;
		}
		// The physics touches the player's train only through a trigger that is on.
		Action Touch(string message, string tag)
		{
			var trigger = triggers[tag];
			// A hit passes a Collision that wraps the trigger's object; the other messages pass
			// the Collider itself. The argument is built once per command and reused on every
			// frame of a stay.
			object with = message == "OnCollisionEnter" ? new Collision { gameObject = trigger.gameObject } : trigger;
			// Checked on every call, so a trigger that a script hides during a stay stops reaching
			// the player.
			return () => { if (trigger.gameObject.activeSelf) player.SendMessage(message, with); };
		}

		// The first frame runs Awake and Start for every behaviour, and its line is written before
		// any event.
		Run(1);
		for (string line; (line = input.ReadLine()) != null;)
		{
			// A blank line leaves words empty, so words[0] throws IndexOutOfRangeException and the
			// line is reported as unreadable.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words[0])
				{
					case "speed": AppController.speed = Number(words[1]); Run(1); break;
					case "go": AppController.IsReadyToGo = AppController.IsCameraChanger = true; Run(1); break;
					case "enter": Run(1, Touch("OnTriggerEnter", words[1])); break;
					case "exit": Run(1, Touch("OnTriggerExit", words[1])); break;
					case "hit": Run(1, Touch("OnCollisionEnter", words[1])); break;
					// e.g. "stay stop 1.2" delivers OnTriggerStay from the stop trigger on each of
					// 60 frames.
					case "stay": Run(Frames(words[2]), Touch("OnTriggerStay", words[1])); break;
					case "wait": Run(Frames(words[1])); break;
					default: throw new FormatException();
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
			{
				// Only parse and lookup errors are reported here; exceptions thrown inside script
				// messages are already caught and printed by Host.Call.
				output.WriteLine("can't read: " + line);
			}
		}
	}

	/// <summary>
	/// Invariant culture, so "0.2" parses the same under any locale.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// Divides the seconds by the frame length, rounds, and keeps at least one frame: 0.2 gives 10
	/// frames, 1.2 gives 60, and 0.001 rounds to 0 and becomes 1.
	/// </summary>
	static int Frames(string seconds) => Math.Max(1, (int)Math.Round(Number(seconds) / frameLength));

	static GameObject Make(string name, bool hide)
	{
		var o = new GameObject(name);
		// The first object made sits at (1, 0, 0), the next at (2, 0, 0), and so on.
		o.transform.position = new Vector3(++placed, 0, 0);
		o.SetActive(!hide);
		return o;
	}

	// Every public object field of a script gets a named object, arrays as long as the scripts index them.
	static T Fill<T>(T script) where T : MonoBehaviour
	{
		// Only public fields of type GameObject, GameObject[] or Text are filled, and other fields
		// keep their values. Array elements are named by field and index, e.g. train0 to train8.
		foreach (var field in typeof(T).GetFields())
		{
			if (field.FieldType == typeof(GameObject))
				field.SetValue(script, Make(field.Name, hidden.Contains(field.Name)));
			else if (field.FieldType == typeof(GameObject[]))
				field.SetValue(script, Enumerable.Range(0, lengths[field.Name]).Select(i => Make(field.Name + i, !markers.Contains(field.Name))).ToArray());
			else if (field.FieldType == typeof(Text))
				field.SetValue(script, Make(field.Name, false).AddComponent<Text>());
		}
		return script;
	}
}
