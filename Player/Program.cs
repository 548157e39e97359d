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
		int scene = Array.IndexOf(args, "--scene");
		if (scene >= 0) StartScene.sceneName = args[scene + 1];
		// The speech service's fixed URL reaches the speech stand-in through the HTTP proxy setting, unless one is set.
		using var speech = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")) ? new SpeechServiceStandIn.SpeechService() : null;
		if (speech != null) Environment.SetEnvironmentVariable("http_proxy", speech.proxy);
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
			// The name may hold spaces (window[Data Window](WindowData)/...): all the words but the last two.
			string dragName = string.Join(" ", w, 1, w.Length - 3);
			var target = EventSystem.FindUIObject(dragName);
			if (target == null || !EventSystem.SimulateDrag(target, new Vector2(Number(w[w.Length - 2]), Number(w[w.Length - 1])))) Console.WriteLine("not found: " + dragName);
			StartScene.RunFrames(3);
			break;
		case "mouse":
			Mouse(Number(w[1]), Number(w[2]), w.Length > 3 && w[3] == "right" ? 1 : 0, w.Length > 4 ? w[4] : (w.Length > 3 && w[3] != "left" && w[3] != "right" ? w[3] : "click"));
			break;
		case "key":
			for (int i = 1; i < w.Length; i++) Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[i], true));
			StartScene.RunFrames(2);
			break;
		case "set":
			Set(w[1], w[2], w[3], string.Join(" ", w, 4, w.Length - 4));
			StartScene.RunFrames(2);
			break;
		case "wheel":
			Input.SetScroll(Number(w[1]));
			StartScene.RunFrames(3);
			break;
		case "get":
			// The name may hold spaces (window[Text Game](kTextGameWindow)): all the words but the last two.
			Get(string.Join(" ", w, 1, w.Length - 3), w[w.Length - 2], w[w.Length - 1]);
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

	// A scene object dragged onto a field: the named object, or its component of the field's type.
	static UnityEngine.Object SceneObject(string name, Type type) {
		var go = GameObject.Find(name);
		return go == null || type == typeof(GameObject) ? go : go.GetComponent(type);
	}

	// What the inspector shows of a component's field: its value, or of an array each element's plain fields.
	static void Get(string objectName, string componentName, string field) {
		var go = GameObject.Find(objectName);
		var c = go == null ? null : go.GetComponent(componentName);
		var f = c == null ? null : c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f == null) { Console.WriteLine("not found: " + objectName + " " + componentName + " " + field); return; }
		var value = f.GetValue(c);
		if (value is Array array) {
			Console.WriteLine(field + ": " + array.Length);
			for (int i = 0; i < array.Length; i++) Console.WriteLine(field + "[" + i + "]: " + Describe(array.GetValue(i)));
		} else Console.WriteLine(field + ": " + Describe(value));
	}

	static string Describe(object value) {
		if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is UnityEngine.Object || value.GetType().IsValueType) return value is UnityEngine.Object o && o != null ? o.name : Convert.ToString(value, CultureInfo.InvariantCulture);
		var parts = new System.Collections.Generic.List<string>();
		foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			var v = f.GetValue(value);
			if (v is Array a) parts.Add(f.Name + "=" + a.Length);
			else if (v == null || v is string || v.GetType().IsValueType || v is UnityEngine.Object) parts.Add(f.Name + "=" + Describe(v));
		}
		return string.Join(" ", parts);
	}

	// An inspector value: the field or property of the named object's component, converted from text.
	static void Set(string objectName, string componentName, string field, string value) {
		var go = GameObject.Find(objectName);
		if (go == null) { Console.WriteLine("not found: " + objectName); return; }
		var c = go.GetComponent(componentName);
		if (c == null) { Console.WriteLine("not found: " + componentName); return; }
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// A nested field is named by its path, as the inspector shows it: skinStruct[0].sortImageData, edit.addRow.
		object owner = c;
		string[] path = field.Split('.');
		for (int i = 0; i < path.Length - 1; i++) {
			int bracket = path[i].IndexOf('[');
			var member = owner.GetType().GetField(bracket < 0 ? path[i] : path[i].Substring(0, bracket), flags);
			if (member == null) { Console.WriteLine("not found: " + field); return; }
			owner = member.GetValue(owner);
			if (bracket >= 0) owner = ((Array)owner).GetValue(int.Parse(path[i].Substring(bracket + 1).TrimEnd(']')));
		}
		field = path[path.Length - 1];
		var f = owner.GetType().GetField(field, flags);
		var p = f == null ? owner.GetType().GetProperty(field, flags) : null;
		if (f == null && p == null) { Console.WriteLine("not found: " + field); return; }
		var type = f != null ? f.FieldType : p.PropertyType;
		// An asset field takes the project asset of that name, as dragged onto the inspector.
		float[] xyz = type == typeof(Vector2) || type == typeof(Vector3) ? Array.ConvertAll(value.Split(','), Number) : null;
		object v = type == typeof(Vector2) ? new Vector2(xyz[0], xyz[1]) : type == typeof(Vector3) ? new Vector3(xyz[0], xyz[1], xyz[2]) : typeof(UnityEngine.Object).IsAssignableFrom(type) ? Resources.Load(value, type) ?? SceneObject(value, type) : type.IsEnum ? Enum.Parse(type, value, true) : type == typeof(string) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		if (f != null) f.SetValue(owner, v); else p.SetValue(owner, v);
		// The inspector tells the component of the change.
		c.GetType().GetMethod("OnValidate", flags, Type.EmptyTypes)?.Invoke(c, null);
	}
}
