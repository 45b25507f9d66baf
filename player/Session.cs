// The console player's part of the Unity player: it loads the Splash scene, takes one typed
// command at a time (click, key, tap, wait, pause, show) and tells what a person would notice
// afterwards: the scene loaded, texts and images that changed, sounds and volumes, screens shown
// or hidden, URLs opened, ads shown, store answers, and any error a script threw.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Session keeps the last report's snapshot: texts by component, image looks, volumes and the
/// Watched names shown. It also counts the notices and errors already printed. Report compares the
/// live scene with this snapshot and then replaces it.
/// </summary>
public class Session
{
	Dictionary<Component, string> texts = new Dictionary<Component, string>();
	Dictionary<Component, string> images = new Dictionary<Component, string>();
	Dictionary<AudioSource, float> volumes = new Dictionary<AudioSource, float>();
	HashSet<string> shown = new HashSet<string>();
	int notices, errors;

	public Session(string prefsFile)
	{
		Engine.Reset();
		Engine.UsePrefsFile(prefsFile);
		Scenes.Register();
	}

	public bool Ended { get { return Engine.QuitRequested; } }

	/// <summary>
	/// texts starts empty, so the first report lists every non-empty text as new; images and
	/// volumes seen for the first time are only recorded.
	/// </summary>
	public List<string> Begin()
	{
		Engine.LoadScene(0);
		return Report();
	}

	public List<string> Execute(string line)
	{
		// Repeated spaces count as one separator.
		string[] p = line.Trim().Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return new List<string>();
		var output = new List<string>();
		switch (p[0])
		{
			case "click":
				if (p.Length < 2) output.Add("usage: click Class.Method [number]");
				else output.AddRange(Click(p[1], p.Length > 2 ? p[2] : null));
				break;
			case "key":
				KeyCode key;
				// Enum.TryParse matches KeyCode names case-sensitively, so "key Escape" works and
				// "key escape" gives "unknown key".
				if (p.Length < 2 || !System.Enum.TryParse(p[1], out key)) { output.Add("unknown key"); break; }
				Engine.PressKey(key);
				Engine.Frame();
				break;
			case "tap":
				float x, y;
				// Coordinates parse with the invariant culture, so decimals need a point.
				if (p.Length < 3 || !Number(p[1], out x) || !Number(p[2], out y)) { output.Add("usage: tap X Y"); break; }
				Engine.Touch(x, y);
				Engine.Frame();
				break;
			case "wait":
				float s;
				if (p.Length < 2 || !Number(p[1], out s)) { output.Add("usage: wait Seconds"); break; }
				Engine.Run(s);
				break;
			case "pause":
				Engine.FocusChanged(true);
				Engine.FocusChanged(false);
				Engine.Frame();
				break;
			case "show":
				foreach (GameObject g in Engine.Objects)
					if (g.transform.parent == null) Show(g, 0, output);
				return output;
			default:
				output.Add("unknown command: " + p[0] + " (click, key, tap, wait, pause, show)");
				return output;
		}
		output.AddRange(Report());
		return output;
	}

	static bool Number(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>Calls a public method of the live script of that class, as a Unity button does.</summary>
	List<string> Click(string target, string argument)
	{
		var output = new List<string>();
		int dot = target.LastIndexOf('.');
		// The target is split at the last dot. With no dot, dot is -1, so both names are the whole
		// target.
		string className = dot > 0 ? target.Substring(0, dot) : target, methodName = target.Substring(dot + 1);
		MonoBehaviour script = null;
		// The first script of that class wins, unless a later one is in an active object while the
		// current pick is not.
		foreach (GameObject g in Engine.Objects)
			foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				if (mb.GetType().Name == className && (script == null || g.activeInHierarchy && !script.gameObject.activeInHierarchy))
					script = mb;
		if (script == null) { output.Add("no live " + className + " in this scene"); return output; }
		MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
		if (method == null) { output.Add(className + " has no public method " + methodName); return output; }
		ParameterInfo[] ps = method.GetParameters();
		object[] args = null;
		// One parameter plus an argument converts the text to the parameter's type, so "click
		// Purchaser.BuyProduct 1" passes int 1. A method with no parameters ignores any number
		// typed.
		if (ps.Length == 1 && argument != null)
			args = new[] { System.Convert.ChangeType(argument, ps[0].ParameterType, CultureInfo.InvariantCulture) };
		else if (ps.Length > 0) { output.Add(methodName + " takes a number"); return output; }
		// An exception thrown inside the method becomes one error line, and the frame still runs.
		try { method.Invoke(script, args); }
		catch (TargetInvocationException e) { output.Add("error: " + e.InnerException.GetType().Name + " in " + target + ": " + e.InnerException.Message); }
		Engine.Frame();
		return output;
	}

	static void Show(GameObject g, int depth, List<string> output)
	{
		// Inactive objects are left out with their subtrees; each level indents two spaces, and
		// the position printed is the world position.
		if (!g.activeInHierarchy) return;
		var line = new StringBuilder(new string(' ', depth * 2)).Append(g.name);
		if (g.tag != "Untagged") line.Append(" [").Append(g.tag).Append(']');
		line.Append(' ').Append(g.transform.position);
		string text = TextOf(g);
		if (text != null) line.Append(" \"").Append(Escape(text)).Append('"');
		output.Add(line.ToString());
		for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, depth + 1, output);
	}

	static string TextOf(GameObject g)
	{
		// A Text wins over a TextMesh on the same object.
		Text t = g.GetComponent<Text>();
		if (t) return t.text;
		TextMesh m = g.GetComponent<TextMesh>();
		return m ? m.text : null;
	}

	static string Escape(string s) { return s.Replace("\n", "\\n"); }

	static bool Visible(GameObject g)
	{
		// Only the object's own scale counts, not its parents', so an active child of a
		// zero-scaled screen counts as visible.
		return g.activeInHierarchy && g.transform.localScale.x > 0.01f && g.transform.localScale.y > 0.01f;
	}

	/// <summary>What changed since the last report.</summary>
	List<string> Report()
	{
		var output = new List<string>();
		// The counters mark the first entry not yet printed, so each is printed once. A "scene: "
		// notice empties shown, so names visible in the new scene are reported again and names
		// from the old scene get no hidden line.
		for (; notices < Engine.Notices.Count; notices++)
		{
			output.Add(Engine.Notices[notices]);
			if (Engine.Notices[notices].StartsWith("scene: ")) shown.Clear();
		}
		for (; errors < Engine.Errors.Count; errors++) output.Add("error: " + Engine.Errors[errors].Split('\n')[0]);

		var nowTexts = new Dictionary<Component, string>();
		var nowImages = new Dictionary<Component, string>();
		var nowVolumes = new Dictionary<AudioSource, float>();
		var nowShown = new HashSet<string>();
		var volumeLines = new Dictionary<string, List<string>>();
		foreach (GameObject g in Engine.Objects)
		{
			// Volumes are compared for every source, active or not, and identical changes share a
			// line: two sources going from 1 to 0.5 give "volume A, B: 1 -> 0.5".
			foreach (AudioSource a in g.GetComponents<AudioSource>())
			{
				nowVolumes[a] = a.volume;
				float before;
				if (volumes.TryGetValue(a, out before) && before != a.volume)
				{
					string change = before.ToString("0.##", CultureInfo.InvariantCulture) + " -> " + a.volume.ToString("0.##", CultureInfo.InvariantCulture);
					if (!volumeLines.ContainsKey(change)) volumeLines[change] = new List<string>();
					volumeLines[change].Add(a.name);
				}
			}
			if (!g.activeInHierarchy) continue;
			if (Scenes.Watched.Contains(g.name) && Visible(g)) nowShown.Add(g.name);
			Component tc = (Component)g.GetComponent<Text>() ?? g.GetComponent<TextMesh>();
			if (tc != null)
			{
				string text = TextOf(g), before;
				nowTexts[tc] = text;
				bool had = texts.TryGetValue(tc, out before);
				// A text seen before is reported when it changes, with its old value; a new text
				// is reported only if it is not empty.
				if (had ? before != text : text != "")
					output.Add("text " + g.name + ": " + (had ? "\"" + Escape(before) + "\" -> " : "") + "\"" + Escape(text) + "\"");
			}
			Image img = g.GetComponent<Image>();
			if (img != null)
			{
				// Alpha prints as a 0–255 byte, so an opaque image shows 255; only changes to
				// images seen before are reported.
				string look = "sprite " + (img.sprite ? img.sprite.name : "none") + ", alpha " + ((Color32)img.color).a;
				string before;
				nowImages[img] = look;
				if (images.TryGetValue(img, out before) && before != look) output.Add("image " + g.name + ": " + look);
			}
		}
		foreach (var kv in volumeLines) output.Add("volume " + string.Join(", ", kv.Value) + ": " + kv.Key);
		foreach (string name in nowShown) if (!shown.Contains(name)) output.Add("shown: " + name);
		foreach (string name in shown) if (!nowShown.Contains(name)) output.Add("hidden: " + name);
		// Replacing the snapshots drops objects that no longer exist, without printing any line
		// for them.
		texts = nowTexts;
		images = nowImages;
		volumes = nowVolumes;
		shown = nowShown;
		return output;
	}
}
