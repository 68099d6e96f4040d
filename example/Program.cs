// The host: plays the Unity player's part. It builds the scenes, reads one command a line from
// standard input and runs frames between them, printing what it did and any error logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		// The scene comes from the first command-line argument, or MainMenu when there is none,
		// and one frame runs before the first report.
		Player.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
		Player.Frame();
		// Zero counts every error logged since startup, including any raised while the first scene
		// was built.
		Report(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Blank lines and lines starting with # are skipped without an echo, so command
			// scripts can carry comments.
			if (line.Trim() == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// The count is taken before the command so Report prints only errors logged while it
			// ran; a thrown exception is printed after "!" and the loop goes on.
			int errors = Debug.errors.Count;
			try { Console.WriteLine(Run(line)); }
			catch (Exception e) { Console.WriteLine("! " + e.Message); }
			Report(errors);
		}
	}

	static string platform = "";

	/// <summary>Prints the errors logged and what the scripts asked of the platform since the last command.</summary>
	static void Report(int from)
	{
		if (Debug.errors.Count > from) Console.WriteLine("! " + (Debug.errors.Count - from) + " errors logged");
		string now = "quality " + QualitySettings.GetQualityLevel() + (Application.openedURL != null ? ", opened " + Application.openedURL : "")
			+ (Application.quitRequested ? ", quit requested" : "");
		if (now != platform) Console.WriteLine("platform: " + now);
		platform = now;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Carries out one command and returns what it did.</summary>
	public static string Run(string line)
	{
		// Quoted text becomes one word without its quotes and anything else splits on whitespace:
		// send "Main Menu" Show 2 gives send, Main Menu, Show, 2.
		var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>()
			.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
		string result;
		switch (words[0])
		{
			case "load":
				Application.LoadLevel(words[1]);
				// Load runs a frame here and another after the switch, two in all.
				Player.Frame();
				result = "loading " + words[1];
				break;
			case "send":
				// The words after the method name are joined back into one argument; with none it
				// is null and Send passes no value.
				result = Send(Object(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
				break;
			case "click":
				var button = Object(words[1]).GetComponent<Button>();
				// An inactive or non-interactable button is refused without invoking listeners or
				// running a frame.
				if (!button.isActiveAndEnabled || !button.interactable) return words[1] + " cannot be clicked";
				button.onClick.Invoke();
				result = "clicked " + words[1];
				break;
			case "key":
				Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				result = "pressed " + words[1];
				break;
			case "axis":
				CrossPlatformInputManager.SetAxis(words[1], Number(words[2]));
				result = words[1] + " = " + words[2];
				break;
			case "touch":
				// Numbers are read four at a time as x, y, dx, dy, one moved touch per group with
				// the group index as finger id; nine numbers give two touches and drop the ninth.
				var n = words.Skip(1).Select(Number).ToArray();
				Input.SetTouches(Enumerable.Range(0, n.Length / 4).Select(i => new Touch
				{
					fingerId = i, phase = TouchPhase.Moved,
					position = new Vector2(n[4 * i], n[4 * i + 1]), deltaPosition = new Vector2(n[4 * i + 2], n[4 * i + 3])
				}).ToArray());
				result = n.Length / 4 + " touches";
				break;
			case "trigger":
				Player.Trigger(Object(words[1]), Object(words[2]));
				result = words[1] + " entered " + words[2];
				break;
			case "hit":
				Player.Hit(Object(words[1]), Object(words[2]), Number(words[3]));
				result = words[1] + " hit " + words[2] + " at " + words[3];
				break;
			case "velocity":
				Object(words[1]).GetComponentInParent<Rigidbody>().velocity = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
				result = words[1] + " moving";
				break;
			case "wait":
				Player.Run(Number(words[1]));
				// Wait, show, prefs and unknown commands return here and skip the frame after the
				// switch.
				return "waited " + words[1] + " s, scene " + Application.loadedLevelName;
			case "show":
				return Show(Object(words[1]));
			case "prefs":
				return string.Join("\n", PlayerPrefs.All().Select(p => "  " + p.Key + " = " + p.Value));
			default:
				return "unknown command " + words[0];
		}
		// Each command that breaks out of the switch gets one frame, so scripts react before its
		// result is printed.
		Player.Frame();
		return result;
	}

	/// <summary>An object by name, or by path from a root: active ones first, then inactive ones.</summary>
	public static GameObject Object(string name)
	{
		// GameObject.Find sees only active objects, so the fallback scans every object, inactive
		// ones too, by name or by slash path from the root such as MenuHandler/Options.
		var found = GameObject.Find(name) ?? Player.AllObjects().FirstOrDefault(g => g.name == name || Path(g.transform) == name);
		if (found == null) throw new ArgumentException("no object " + name);
		return found;
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	static string Send(GameObject target, string method, string argument)
	{
		object value = null;
		if (argument != null)
		{
			// The first component method of that name, public or private, with exactly one
			// parameter decides the argument's type; with no match the text is sent as a string.
			var m = target.GetComponents<MonoBehaviour>().Select(c => c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				.FirstOrDefault(x => x != null && x.GetParameters().Length == 1);
			var type = m == null ? typeof(string) : m.GetParameters()[0].ParameterType;
			// GameObject parameters are looked up by name, other types go through
			// Convert.ChangeType with the invariant culture, so "2.5" for a float becomes 2.5.
			value = type == typeof(GameObject) ? Object(argument) : Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
		}
		if (value != null) target.SendMessage(method, value); else target.SendMessage(method);
		return "sent " + method + " to " + target.name;
	}

	static string Show(GameObject go)
	{
		// Non-empty texts from the object and all its children, inactive ones included, are listed
		// one per line, with their own line breaks shown as " | ".
		var texts = go.GetComponentsInChildren<Text>(true).Where(t => t.text != "").Select(t => t.name + ": " + t.text.Replace("\n", " | "));
		var slider = go.GetComponent<Slider>();
		var image = go.GetComponent<Image>();
		return go.name + (go.activeInHierarchy ? " active" : " inactive")
			+ (slider != null ? ", value " + slider.value : "") + (image != null && image.sprite != null ? ", sprite " + image.sprite.name : "")
			+ string.Concat(texts.Select(t => "\n  " + t));
	}
}
