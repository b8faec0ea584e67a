// The player's commands, one a line (DESIGN.md, "The host"); the program and the tests both run them here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands
{
	/// <summary>Runs one command line; returns what it prints (show), or null. Errors throw.</summary>
	public static string Run(string line)
	{
		// Split keeps quoted text as one word and drops the quotes: `gui "New Game"` gives ["gui",
		// "New Game"].
		List<string> a = Split(line);
		// Blank lines and lines whose first word starts with '#' do nothing, and no frame advances
		// for them.
		if (a.Count == 0 || a[0].StartsWith("#")) return null;
		// rest is the text after the command word, so `gui` keeps inner spacing that Split would
		// cut into words.
		string rest = line.Trim().Substring(a[0].Length).Trim();
		switch (a[0])
		{
			// wait returns here, so the StandIn.Frame call at the end is not made for it.
			case "wait": StandIn.Run(Float(Arg(a, 1))); return null;
			case "show":
				GameObject shown = Find(Arg(a, 1));
				Vector3 p = shown.transform.position;
				// show prints every visible text under the object; with none, it prints the world
				// position in invariant culture, so decimals always use '.'.
				string texts = Screen(shown);
				return texts.Length > 0 ? texts : string.Format(CultureInfo.InvariantCulture, "position {0} {1} {2}", p.x, p.y, p.z);
			// Words from the fifth on are the method's arguments: `call /Grid Grid Foo 3 true`
			// passes "3" and "true", each converted to its parameter type.
			case "call": Call(Find(Arg(a, 1)), Arg(a, 2), Arg(a, 3), a.Skip(4).ToArray()); break;
			case "set": Set(Find(Arg(a, 1)), Arg(a, 2), Arg(a, 3), Arg(a, 4)); break;
			// Key names are matched case-insensitively, so "space" parses as KeyCode.Space.
			case "key": StandIn.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(a, 1), true)); break;
			case "scroll": StandIn.Scroll(Float(Arg(a, 1))); break;
			// The label loses its surrounding quotes, and each two-character `\n` becomes a
			// newline, so multi-line button captions can be named.
			case "gui": StandIn.ClickGui(rest.Trim('"').Replace("\\n", "\n")); break;
			case "click": StandIn.Click(); break;
			case "point":
				// `point none` clears the pointer; otherwise three numbers after the address give
				// the point, and with fewer of them the point is null.
				if (Arg(a, 1) == "none") StandIn.Point(null);
				else StandIn.Point(Find(a[1]), a.Count >= 5 ? new Vector3(Float(a[2]), Float(a[3]), Float(a[4])) : (Vector3?)null);
				break;
			// An unknown first word throws rather than being skipped.
			default: throw new ArgumentException("unknown command " + a[0]);
		}
		// Every command that breaks out of the switch advances one frame before returning.
		StandIn.Frame();
		return null;
	}

	/// <summary>The text of every active Text and TextMesh under the object, in hierarchy order, one a line.</summary>
	public static string Screen(GameObject root)
	{
		var sb = new StringBuilder();
		Texts(root.transform, sb);
		// The last newline is trimmed, so an object with no visible text gives an empty string.
		return sb.ToString().TrimEnd('\n');
	}

	static void Texts(Transform t, StringBuilder sb)
	{
		// An inactive object hides its whole subtree, so the walk stops here. A Text's own text
		// comes before a TextMesh's, and then the children follow in index order, depth first.
		if (!t.gameObject.activeInHierarchy) return;
		UnityEngine.UI.Text text = t.GetComponent<UnityEngine.UI.Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(text.text).Append('\n');
		TextMesh mesh = t.GetComponent<TextMesh>();
		if (mesh != null && !string.IsNullOrEmpty(mesh.text)) sb.Append(mesh.text).Append('\n');
		for (int i = 0; i < t.childCount; i++) Texts(t.GetChild(i), sb);
	}

	/// <summary>GameObject.Find's address; "name#k" picks the k-th of same-named siblings at any segment.
	/// An object a button may reach while it is hidden is found among inactive ones when no active one matches.</summary>
	public static GameObject Find(string path)
	{
		// A plain address goes to GameObject.Find first; when that returns null, or the address
		// uses '#', the scene scan below runs.
		if (!path.Contains('#'))
		{
			GameObject go = GameObject.Find(path);
			if (go != null) return go;
		}
		string[] segs = path.Trim('/').Split('/');
		GameObject hidden = null;
		// The first active match wins at once; the first inactive one is kept as the fallback.
		foreach (GameObject go in StandIn.SceneObjects)
			if (go != null && Matches(go.transform, segs, path.StartsWith("/")))
			{
				if (go.activeInHierarchy) return go;
				if (hidden == null) hidden = go;
			}
		if (hidden != null) return hidden;
		throw new ArgumentException("no object " + path);
	}

	static bool Matches(Transform t, string[] segs, bool rooted)
	{
		// The walk goes from the last segment upward, and each segment consumes one ancestor.
		// "Panel/Button#2" matches the third Button under a Panel.
		for (int i = segs.Length - 1; i >= 0; i--, t = t.parent)
		{
			if (t == null) return false;
			string name = segs[i];
			int h = name.LastIndexOf('#'), k = -1;
			if (h >= 0 && int.TryParse(name.Substring(h + 1), out k)) name = name.Substring(0, h);
			if (t.name != name || (k >= 0 && Rank(t) != k)) return false;
		}
		// A leading '/' requires the chain to end at a scene root, so "/A/B" does not match B
		// under X/A.
		return !rooted || t == null;
	}

	static int Rank(Transform t)
	{
		// Root objects rank in StandIn.SceneObjects order; children rank in child-index order.
		IEnumerable<Transform> siblings = t.parent != null
			? Enumerable.Range(0, t.parent.childCount).Select(i => t.parent.GetChild(i))
			: StandIn.SceneObjects.Where(g => g != null && g.transform.parent == null).Select(g => g.transform);
		// Only earlier same-named siblings count: with children [Item, Label, Item], the second
		// Item has rank 1.
		int r = 0;
		foreach (Transform s in siblings)
		{
			if (s == t) return r;
			if (s != null && s.name == t.name) r++;
		}
		return r;
	}

	static Component Comp(GameObject go, string type)
	{
		// Of takes the first component that is an instance of the type, so naming a base type also
		// finds subclasses.
		Component c = Of(go, SceneKit.Type(type));
		if (c == null) throw new ArgumentException(go.name + " has no " + type);
		return c;
	}

	static Component Of(GameObject go, Type t) { return go.GetComponents<Component>().FirstOrDefault(c => t.IsInstanceOfType(c)); }

	static void Call(GameObject go, string type, string method, string[] args)
	{
		Component c = Comp(go, type);
		// The first public overload whose argument count lies between its required and total
		// parameter counts is taken. Foo(int a, bool b = false) accepts one or two words.
		MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(x => x.Name == method)
			.FirstOrDefault(x => args.Length <= x.GetParameters().Length && args.Length >= x.GetParameters().Count(p => !p.IsOptional));
		if (m == null) throw new ArgumentException(type + " has no public " + method + " taking " + args.Length + " arguments");
		ParameterInfo[] ps = m.GetParameters();
		// Parameters without a given word take their default values.
		object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		// Invoke wraps the method's exception. The inner exception is rethrown with its own type
		// and stack trace, so callers see the real error.
		try { m.Invoke(c, values); }
		catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
	}

	static void Set(GameObject go, string type, string member, string value)
	{
		Component c = Comp(go, type);
		const BindingFlags pub = BindingFlags.Public | BindingFlags.Instance;
		// A public field is tried before a property, and a property must have a setter.
		FieldInfo f = c.GetType().GetField(member, pub);
		if (f != null) { f.SetValue(c, Convert(value, f.FieldType)); return; }
		PropertyInfo p = c.GetType().GetProperty(member, pub);
		if (p == null || !p.CanWrite) throw new ArgumentException(type + " has no settable " + member);
		p.SetValue(c, Convert(value, p.PropertyType));
	}

	/// <summary>Converts an argument to a parameter type: numbers, bools, enums, strings, objects by address.</summary>
	static object Convert(string s, Type t)
	{
		// The order matters. Strings pass as they are. Enums parse case-insensitively. Objects and
		// components are found by address, and a component is the first of that type on the found
		// object, which may be null. Everything else goes through ChangeType in invariant culture,
		// so "2.5" becomes a float and "true" a bool.
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(GameObject)) return Find(s);
		if (t == typeof(Transform)) return Find(s).transform;
		if (typeof(Component).IsAssignableFrom(t)) return Of(Find(s), t);
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static string Arg(List<string> a, int i)
	{
		// The index in the message is the word position: `show` alone gives "show: missing
		// argument 1".
		if (i >= a.Count) throw new ArgumentException(a[0] + ": missing argument " + i);
		return a[i];
	}

	/// <summary>Words split at spaces; "a quoted text" is one word.</summary>
	static List<string> Split(string line)
	{
		var words = new List<string>();
		var sb = new StringBuilder();
		bool quoted = false, any = false;
		// A quote toggles quoting and marks a word as present, so `""` yields an empty word. Runs
		// of spaces add nothing, because `any` is false between words.
		foreach (char ch in line.Trim())
		{
			if (ch == '"') { quoted = !quoted; any = true; }
			else if (char.IsWhiteSpace(ch) && !quoted) { if (any) words.Add(sb.ToString()); sb.Clear(); any = false; }
			else { sb.Append(ch); any = true; }
		}
		if (any) words.Add(sb.ToString());
		return words;
	}
}
