// The start: plays the engine's part. Builds scene 0, then runs one typed command a line until the input ends or the
// game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// Scenes must be registered before LoadLevel(0), which looks up index 0 in Engine.Scenes. The
	/// loop ends at the end of input or once Application.Quit has set Engine.quit.
	/// </summary>
	static void Main()
	{
		Scenes.Register();
		Application.LoadLevel(0);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Splits into at most three parts, so the argument keeps its spaces; for example,
			// "click A.B x y" gives "click", "A.B" and "x y".
			var words = line.Trim().Split(' ', 3);
			try
			{
				switch (words[0])
				{
				case "click":
					var call = words[1].Split('.');
					// Engine.Live lists only active objects, newest first, so the newest active
					// component whose type has exactly that name is chosen.
					var target = Engine.Live.FirstOrDefault(c => c.GetType().Name == call[0]);
					if (target == null)
						throw new InvalidOperationException("no active " + call[0]);
					// The message goes to every behaviour on that object that has the method, not
					// just the target.
					target.gameObject.SendMessage(call[1], words.Length > 2 ? words[2] : null);
					break;
				case "key":
					Engine.Press(Enum.Parse<KeyCode>(words[1]));
					Engine.Frame();
					break;
				case "touch":
					Touch(words[1], words[2]);
					break;
				case "wait":
					// The time is rounded to 0.02-second frames, so "wait 1.1" runs 55 frames.
					Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "show":
					foreach (var root in Engine.Roots)
						Show(root.transform, "");
					break;
				default:
					Console.WriteLine("commands: click TYPE.METHOD [ARG], key KEYCODE, touch A B, wait SECONDS, show");
					break;
				}
			}
			catch (Exception e)
			{
				// Any failure, such as missing words, an unknown key or a bad number, is printed
				// and the loop goes on to the next line.
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	// Physics reports that object b entered object a's trigger.
	public static void Touch(string a, string b)
	{
		GameObject.Find(a).SendMessage("OnTriggerEnter2D", GameObject.Find(b).GetComponent<Collider2D>());
	}

	static void Show(Transform t, string indent)
	{
		// An inactive object is left out together with everything under it.
		if (!t.gameObject.activeSelf)
			return;
		var text = t.GetComponent<Text>();
		var image = t.GetComponent<Image>();
		Console.WriteLine(indent + t.name + " " + t.position + (text != null ? " \"" + text.text + "\"" : "") + (image != null && image.sprite != null ? " sprite " + image.sprite.name : ""));
		foreach (Transform child in t)
			Show(child, indent + "  ");
	}
}
