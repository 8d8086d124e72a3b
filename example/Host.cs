// The host's typed commands, one a line: each does the engine's or the player's part and says what it did.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Each command runs on the shared static Engine, Input, Screen and scene objects, so effects carry
/// over from one line to the next; most commands that stand for player input end with one
/// Engine.Step so the scripts react before the result is returned.
/// </summary>
public class Host
{
	/// <summary>
	/// This text is printed once at start and again under "unknown command"; the "wait" line's
	/// seconds become frames at 60 per second.
	/// </summary>
	public const string Commands = @"commands:
  frames N | wait SECONDS            advance the frame loop
  press OBJECT HANDLER               a UI button: sends HANDLER to OBJECT, as NGUI does to a button's target
  hold KEY | release KEY             a key (Escape, LeftArrow, RightArrow) goes down or up
  touch X Y | untouch | tap X Y | swipe X1 Y1 X2 Y2   a finger on the screen
  click X Y                          the mouse's left button at a screen point
  contact enter|stay|exit A B        a trigger contact between two objects' colliders (B may have spaces)
  place OBJECT X Y Z | velocity OBJECT X Y Z          the physics engine moves a body
  air | ground                       the truck's wheels leave or touch the ground
  pause | resume | quit              the phone sends the app away, brings it back, closes it
  answer yes|no                      answers the open dialog
  screen W H                         the screen's size in pixels
  load SCENE                         loads a scene now
  show [OBJECT] | progress           what the screen shows; the saved progress";

	/// <summary>
	/// Every echo, result and error line goes here, in the order the commands were run.
	/// </summary>
	readonly TextWriter output;

	public Host(TextWriter output) { this.output = output; }

	/// <summary>
	/// Invariant culture makes "1.5" parse the same on any machine locale; text that isn't a number
	/// throws a FormatException, which Run reports.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static GameObject Find(string name)
	{
		GameObject[] all = Engine.SceneObjects().Where(go => go.name == name).ToArray();
		// Several objects can share a name, so an active one is preferred and the first inactive
		// one is the fallback; for example, with an inactive "Star" listed before an active
		// "Star", the active one is returned.
		GameObject found = all.FirstOrDefault(go => go.activeInHierarchy) ?? all.FirstOrDefault();
		if (found == null)
			throw new ArgumentException("no object named " + name);
		return found;
	}

	public static void Frames(int count)
	{
		// A count of zero or less runs no frame, and the loop stops early once the engine has
		// quit, so no frame runs after a quit.
		for (int i = 0; i < count && !Engine.HasQuit; i++)
			Engine.Step();
	}

	public void Run(string line)
	{
		// RemoveEmptyEntries keeps repeated spaces from producing empty arguments, so "press  A
		// B" still gives three words.
		string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped without an echo, so command scripts
		// can hold comments.
		if (a.Length == 0 || a[0].StartsWith("#"))
			return;
		try
		{
			// The echo is written before Do runs, so an error line always follows the command that
			// caused it.
			output.WriteLine("> " + line.Trim());
			output.WriteLine(Do(a));
		}
		catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
		{
			output.WriteLine("error: " + e.Message);
		}
	}

	string Do(string[] a)
	{
		switch (a[0])
		{
			case "frames":
				Frames(int.Parse(a[1]));
				return Now();
			case "wait":
				// Seconds become frames at 60 per second, rounded: "wait 2.5" runs 150 frames.
				Frames((int)Math.Round(F(a[1]) * 60));
				return Now();
			case "press":
				Find(a[1]).SendMessage(a[2]);
				// One frame runs after the message so that whatever the handler changes is visible
				// in the returned state.
				Engine.Step();
				return a[2] + " sent to " + a[1];
			case "hold":
			case "release":
				// Enum.Parse matches KeyCode member names exactly, such as "LeftArrow"; an unknown
				// name throws an ArgumentException.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1]);
				if (a[0] == "hold")
					Input.Hold(key);
				else
					Input.Release(key);
				Engine.Step();
				return a[1] + (a[0] == "hold" ? " held" : " released");
			case "touch":
				Input.SetTouch(TouchPhase.Began, F(a[1]), F(a[2]));
				Engine.Step();
				return "finger down at " + a[1] + "," + a[2];
			case "untouch":
				// No coordinates are taken; the touch ends wherever Input.mousePosition currently
				// reports.
				Input.SetTouch(TouchPhase.Ended, Input.mousePosition.x, Input.mousePosition.y);
				Engine.Step();
				return "finger up";
			case "tap":
				// Began and Ended land on separate frames, so a script polling each frame sees
				// both phases.
				Input.SetTouch(TouchPhase.Began, F(a[1]), F(a[2]));
				Engine.Step();
				Input.SetTouch(TouchPhase.Ended, F(a[1]), F(a[2]));
				Engine.Step();
				return "tapped " + a[1] + "," + a[2];
			case "swipe":
				// Three frames: the finger goes down at the first point, moves to the second, then
				// lifts there.
				Input.SetTouch(TouchPhase.Began, F(a[1]), F(a[2]));
				Engine.Step();
				Input.SetTouch(TouchPhase.Moved, F(a[3]), F(a[4]));
				Engine.Step();
				Input.SetTouch(TouchPhase.Ended, F(a[3]), F(a[4]));
				Engine.Step();
				return "swiped from " + a[1] + "," + a[2] + " to " + a[3] + "," + a[4];
			case "click":
				Input.Click(F(a[1]), F(a[2]));
				Engine.Step();
				return "clicked " + a[1] + "," + a[2];
			case "contact":
				// Everything after the third word becomes B, joined with single spaces, so
				// "contact enter Truck0 Check Point" finds "Check Point".
				string other = string.Join(" ", a.Skip(3));
				// The phase word gets a capital first letter, so "enter" becomes "Enter" before it
				// reaches the engine.
				Engine.Contact(char.ToUpper(a[1][0]) + a[1].Substring(1), Find(a[2]), Find(other));
				Engine.Step();
				return "contact " + a[1] + " between " + a[2] + " and " + other;
			case "place":
				// No frame runs here, so the position read back is exactly what was set.
				Find(a[1]).transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4]));
				return a[1] + " at " + Find(a[1]).transform.position;
			case "velocity":
				Find(a[1]).GetComponent<Rigidbody>().velocity = new Vector3(F(a[2]), F(a[3]), F(a[4]));
				return a[1] + " moving at " + Find(a[1]).GetComponent<Rigidbody>().velocity;
			case "air":
			case "ground":
				// Every WheelCollider below the object named "car" is set; if no object has that
				// name, Find throws and the command reports an error.
				foreach (WheelCollider wheel in Find("car").GetComponentsInChildren<WheelCollider>())
					wheel.isGrounded = a[0] == "ground";
				Engine.Step();
				return a[0] == "air" ? "wheels in the air" : "wheels on the ground";
			case "pause":
			case "resume":
				Engine.Pause(a[0] == "pause");
				return a[0] == "pause" ? "app sent to the background" : "app back in the foreground";
			case "quit":
				Application.Quit();
				return "quit";
			case "answer":
				// Only the exact word "yes" counts as yes; anything else answers no.
				AlleTro.Dialog.Answer(a[1] == "yes");
				Engine.Step();
				return "answered " + a[1];
			case "screen":
				// The width is assigned before the height is parsed, so a bad height leaves the
				// new width in place.
				Screen.width = int.Parse(a[1]);
				Screen.height = int.Parse(a[2]);
				return "screen " + Screen.width + "x" + Screen.height;
			case "load":
				Engine.LoadScene(string.Join(" ", a.Skip(1)));
				return Now();
			case "show":
				// The rest of the line is one object name; with none, the whole active scene is
				// listed.
				return Show(a.Length > 1 ? Find(string.Join(" ", a.Skip(1))) : null);
			case "progress":
				// The saved progress is the text of the file at PlayerPrefs.path, trailing
				// whitespace trimmed.
				return File.Exists(PlayerPrefs.path) ? File.ReadAllText(PlayerPrefs.path).TrimEnd() : "nothing saved yet";
			default:
				return "unknown command\n" + Commands;
		}
	}

	static string Now()
	{
		return string.Format(CultureInfo.InvariantCulture, "scene {0}, {1:0.00} s in it, time scale {2}", Application.loadedLevelName, Time.timeSinceLevelLoad, Time.timeScale);
	}

	static string Show(GameObject only)
	{
		StringBuilder text = new StringBuilder(Now());
		// Sound counts as on only when the listener's volume is above zero and it isn't paused.
		text.Append(", sound " + (AudioListener.volume > 0 && !AudioListener.pause ? "on" : "off"));
		foreach (string drawn in GUI.Drawn)
			text.Append("\nGUI: " + drawn);
		if (AlleTro.Dialog.Open != null)
			text.Append("\na dialog waits for an answer");
		foreach (GameObject go in Engine.SceneObjects())
			if (only == null ? go.transform.parent == null : go == only)
				Tree(go, 0, text);
		if (only != null)
			text.Append("\n" + only.name + " at " + only.transform.position + ", scale " + only.transform.localScale + (only.activeInHierarchy ? "" : " (inactive)"));
		return text.ToString();
	}

	static void Tree(GameObject go, int depth, StringBuilder text)
	{
		// An inactive object is skipped with all of its children.
		if (!go.activeInHierarchy)
			return;
		// Each level of depth indents two spaces, so a grandchild starts with four.
		text.Append("\n" + new string(' ', 2 * depth) + go.name);
		foreach (Component c in go.GetComponents<Component>())
			text.Append(Describe(c));
		foreach (Transform child in go.transform)
			Tree(child.gameObject, depth + 1, text);
	}

	/// <summary>
	/// The first matching test wins and the MonoBehaviour test comes last, so the components listed
	/// above it get their details; others, such as Transform or colliders, add nothing.
	/// </summary>
	static string Describe(Component c)
	{
		if (c is UILabel label)
			return label.enabled ? " \"" + label.text + "\"" : " (label hidden)";
		if (c is UIButton button)
			return button.enabled ? " [button]" : " [button disabled]";
		if (c is UITexture texture)
			return " [texture " + (texture.mainTexture != null ? texture.mainTexture.name : "none") + " " + texture.width + "x" + texture.height + "]";
		if (c is AudioSource source)
			return string.Format(CultureInfo.InvariantCulture, " [sound {0} {1} volume {2:0.00} pitch {3:0.00}]", source.clip != null ? source.clip.name : "none", source.isPlaying ? "playing" : "silent", source.volume, source.pitch);
		if (c is ParticleSystem ps)
			return " [particles" + (ps.isPlaying ? " playing" : "") + (ps.enableEmission ? " emitting" : "") + "]";
		if (c is Rigidbody body)
			return " [body at " + body.transform.position + ", velocity " + body.velocity + "]";
		if (c is Camera)
			return " [camera at " + c.transform.position + "]";
		if (c is WheelCollider wheel)
			return " [wheel " + (wheel.isGrounded ? "grounded" : "in the air") + ", motor " + wheel.motorTorque + ", brake " + wheel.brakeTorque + "]";
		if (c is MonoBehaviour)
			return " <" + c.GetType().Name + ">";
		return "";
	}
}
