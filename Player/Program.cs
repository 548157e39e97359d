// The start program: does the engine player's part and no more. It builds the start scene, runs the
// frame loop and takes device input from standard input, one command a line (see README).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program {
	public static int Main(string[] args) {
		bool onGUI = Array.IndexOf(args, "--ongui") >= 0;
		PlayerLoop.editMode = Array.IndexOf(args, "--edit") >= 0;
		int data = Array.IndexOf(args, "--data");
		if (data >= 0) StartScene.dataFolder = Path.GetFullPath(args[data + 1]);
		StartScene.Build(onGUI);
		StartScene.RunFrames(30);
		string line;
		while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			try {
				Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
			Console.Out.Flush();
		}
		return 0;
	}

	static void Command(string[] w, string line) {
		switch (w[0]) {
		case "click":
			string name = line.Substring(line.IndexOf(' ') + 1);
			if (!EventSystem.SimulateClick(name) && !GUI.ClickText(name)) Console.WriteLine("not found: " + name);
			StartScene.RunFrames(3);
			break;
		case "drag":
			var target = EventSystem.FindUIObject(w[1]);
			if (target == null || !EventSystem.SimulateDrag(target, new Vector2(Number(w[2]), Number(w[3])))) Console.WriteLine("not found: " + w[1]);
			StartScene.RunFrames(3);
			break;
		case "mouse":
			Mouse(Number(w[1]), Number(w[2]), w.Length > 3 && w[3] == "right" ? 1 : 0, w.Length > 4 ? w[4] : (w.Length > 3 && w[3] != "left" && w[3] != "right" ? w[3] : "click"));
			break;
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			StartScene.RunFrames(2);
			break;
		case "set":
			Set(w[1], w[2], w[3], string.Join(" ", w, 4, w.Length - 4));
			StartScene.RunFrames(2);
			break;
		case "frames":
			StartScene.RunFrames(int.Parse(w[1]));
			break;
		case "screen":
			Console.Write(StartScene.Screen());
			break;
		case "quit":
			PlayerLoop.quitRequested = true;
			break;
		default:
			Console.WriteLine("unknown command: " + w[0]);
			break;
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Mouse(float x, float y, int button, string action) {
		Input.SetMousePosition(new Vector3(x, y, 0f));
		switch (action) {
		case "down": Input.SetMouseButton(button, true); StartScene.RunFrames(1); break;
		case "up": Input.SetMouseButton(button, false); StartScene.RunFrames(1); break;
		case "long": Input.SetMouseButton(button, true); StartScene.RunFrames((int)(1.5f / PlayerLoop.frameStep)); Input.SetMouseButton(button, false); StartScene.RunFrames(1); break;
		case "double": for (int i = 0; i < 2; i++) { Input.SetMouseButton(button, true); StartScene.RunFrames(1); Input.SetMouseButton(button, false); StartScene.RunFrames(1); } break;
		default: Input.SetMouseButton(button, true); StartScene.RunFrames(1); Input.SetMouseButton(button, false); StartScene.RunFrames(1); break;
		}
		StartScene.RunFrames(2);
	}

	// An inspector value: the field or property of the named object's component, converted from text.
	static void Set(string objectName, string componentName, string field, string value) {
		var go = GameObject.Find(objectName);
		if (go == null) { Console.WriteLine("not found: " + objectName); return; }
		var c = go.GetComponent(componentName);
		if (c == null) { Console.WriteLine("not found: " + componentName); return; }
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		var f = c.GetType().GetField(field, flags);
		var p = f == null ? c.GetType().GetProperty(field, flags) : null;
		if (f == null && p == null) { Console.WriteLine("not found: " + field); return; }
		var type = f != null ? f.FieldType : p.PropertyType;
		object v = type.IsEnum ? Enum.Parse(type, value, true) : type == typeof(string) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
	}
}
