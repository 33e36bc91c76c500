// The host: plays the engine's part for the scripts. It loads a scene built in code, runs frames
// at a fixed step and takes typed commands, one a line, from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = inv;
		CultureInfo.CurrentCulture = inv;
		string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "MainMenu";
		if (args.Contains("--keyboard"))
			GlobalVar.forceKeyboardControlls = true;
		GameScene.tilt = args.Contains("--tilt");
		int height = Array.IndexOf(args, "--height");
		if (height >= 0)
			Screen.height = int.Parse(args[height + 1]);
		Scenes.Register();
		PlayerLoop.onSceneLoaded = name => Console.WriteLine("scene " + name);
		PlayerLoop.LoadScene(scene);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			if (line == "quit")
				break;
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		PlayerLoop.Quit();
		return 0;
	}

	/// <summary>
	/// Runs one command line. Names with spaces are allowed where the name comes last or before a
	/// single last word (button, touch, ground, active).
	/// </summary>
	public static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(w[0].Length).Trim();
		string head = w.Length > 2 ? string.Join(" ", w, 1, w.Length - 2) : "";
		string last = w[w.Length - 1];
		switch (w[0])
		{
		case "frames":
			PlayerLoop.Frames(int.Parse(w[1]));
			break;
		case "hold":
			Input.Press(Key(w[1]));
			break;
		case "release":
			Input.Release(Key(w[1]));
			break;
		case "tap":
			Input.Press(Key(w[1]));
			PlayerLoop.Frame();
			Input.Release(Key(w[1]));
			PlayerLoop.Frame();
			break;
		case "axis":
			Input.SetAxis(head, float.Parse(last, inv));
			break;
		case "pad":
			Input.AddJoystick(rest);
			break;
		case "button":
			Input.SetButton(head, last == "on");
			break;
		case "tilt":
			Input.acceleration = new Vector3(float.Parse(w[1], inv), 0, 0);
			break;
		case "touch":
			GameObject other = new GameObject(last);
			other.tag = last;
			Collider collider = other.AddComponent<Collider>();
			Find(head).SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
			UnityEngine.Object.Destroy(other);
			break;
		case "ground":
			GameObject ground = new GameObject("Ground");
			ground.tag = GlobalVar.TAG_GROUND;
			Find(head).SendMessage(last == "on" ? "OnCollisionEnter" : "OnCollisionExit", new Collision(ground), SendMessageOptions.DontRequireReceiver);
			UnityEngine.Object.Destroy(ground);
			break;
		case "click":
			UICamera.Click(Find(rest));
			break;
		case "call":
			Call(Find(w[1]), w[2], w.Skip(3).ToArray());
			break;
		case "active":
			Find(head).SetActive(last == "on");
			break;
		case "move":
			Transform t = Find(w[1]).transform;
			t.position = new Vector3(float.Parse(w[2], inv), float.Parse(w[3], inv), t.position.z);
			break;
		case "rotate":
			Rotate(Find(w[1]).transform, float.Parse(w[2], inv));
			break;
		case "show":
			foreach (GameObject root in PlayerLoop.Roots())
				Show(root.transform, "");
			break;
		default:
			Console.WriteLine("unknown command: " + w[0]);
			break;
		}
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	/// <summary>
	/// The body turns as physics would turn it, at most 10 degrees a frame, so the scripts see
	/// every step of the turn.
	/// </summary>
	static void Rotate(Transform t, float degrees)
	{
		while (Mathf.Abs(degrees) > 0.001f)
		{
			float step = Mathf.Clamp(degrees, -10f, 10f);
			t.Rotate(new Vector3(0, 0, step));
			degrees -= step;
			PlayerLoop.Frame();
		}
	}

	/// <summary>
	/// An object is named by its GameObject name (the first found, depth first) or by its path
	/// from a root; inactive objects are found too.
	/// </summary>
	public static GameObject Find(string name)
	{
		foreach (GameObject root in PlayerLoop.Roots())
		{
			GameObject found = Find(root.transform, name, "");
			if (found != null)
				return found;
		}
		throw new ArgumentException("no object " + name);
	}

	static GameObject Find(Transform t, string name, string path)
	{
		path = path.Length == 0 ? t.name : path + "/" + t.name;
		if (t.name == name || path == name)
			return t.gameObject;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject found = Find(t.GetChild(i), name, path);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The scene's event wiring: a public method of a component on the object, with its arguments
	/// converted from the typed words.
	/// </summary>
	static void Call(GameObject go, string method, string[] args)
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null)
				continue;
			object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, inv)).ToArray();
			m.Invoke(mb, values);
			return;
		}
		throw new ArgumentException("no method " + method + " on " + go.name);
	}

	/// <summary>
	/// Prints the active objects, with the values a player sees on them.
	/// </summary>
	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf)
			return;
		string text = indent + t.name;
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		UIToggle toggle = t.GetComponent<UIToggle>();
		UISlider slider = t.GetComponent<UISlider>();
		SpriteRenderer renderer = t.GetComponent<SpriteRenderer>();
		if (label != null)
			text += " \"" + label.text + "\"";
		if (sprite != null)
			text += " sprite=" + sprite.spriteName;
		if (toggle != null)
			text += " toggle=" + toggle.value;
		if (slider != null)
			text += " slider=" + slider.value.ToString("0.##", inv);
		if (renderer != null)
			text += " sprite=" + (renderer.sprite == null ? "none" : renderer.sprite.name) + " color=" + renderer.color;
		if (label == null && sprite == null && toggle == null && slider == null && renderer == null)
			text += " " + t.position;
		if (UICamera.selectedObject == t.gameObject)
			text += " (selected)";
		Console.WriteLine(text);
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), indent + "  ");
	}
}
