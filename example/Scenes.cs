/*
 * Builds the game's scenes in code and registers them in Engine.Scenes in index order, so that
 * LoadLevel by index or by name finds them. Each builder creates objects with Add, sets what the
 * inspector would, then calls Wire to fill the script's still-null public fields with new child
 * objects, placeholder sprites and clips. Items makes four image entries for list fields. Hidden
 * and Inside steer Wire: fields named in Hidden start inactive, and fields named in Inside go
 * under another field's object. Template objects go through Engine.Prefab, so only their copies
 * join the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The game's scenes as the editor's scene files would hold them: 0 Main, 1 to 5 Map1 to Map5, 6 the more-games screen.
public static class Scenes {

	// Panels that start hidden, and the fields that sit inside another field's object.
	static readonly string[] Hidden = "SelectLevel Help Help1 Help2 Jump2 Jump3 PauseMenu Boss EndLevel highScoreOnline GameOver Comfirm InputPanel".Split(' ');
	/// <summary>
	/// Each pair is field:container, so TimeText is made under the object of TimeImage; the
	/// container must be a Component field of the same script, which Wire fills first.
	/// </summary>
	static readonly Dictionary<string, string> Inside = "TimeText:TimeImage DiamondText:DiamondImage ScoreText:ScoreImage PauseButton:TimeImage BossHealth:Boss Restart:PauseMenu ErrorConnect:highScoreOnline BoardOnline:highScoreOnline"
		.Split(' ').Select(p => p.Split(':')).ToDictionary(p => p[0], p => p[1]);

	public static void Register()
	{
		// Clearing first lets Register run again, as each test does, without doubling the list;
		// the order fixes the indexes: 0 Main, 1 to 5 the maps, 6 MoreGame.
		Engine.Scenes.Clear();
		Engine.Scenes.Add(("Main", BuildMain));
		for (int i = 1; i <= 5; i++)
			Engine.Scenes.Add(("Map" + i, BuildMap));
		Engine.Scenes.Add(("MoreGame", BuildMoreGame));
	}

	static void BuildMain()
	{
		// The row is wired and then made a prefab for ScoreSpawn, which takes it out of the scene
		// so only its copies are live.
		var row = Wire(Add<PlayerInforScript>("PlayerInfor"));
		var player = Add<CharacterController2D>("Player");
		player.gameObject.AddComponent<Player>();
		player.gameObject.AddComponent<BoxCollider2D>();
		var canvas = Add<Canvans>("Canvas");
		// ScoreSpawn and Player are set before Wire, and Wire skips fields that are already
		// non-null, so they are kept.
		canvas.ScoreSpawn = Engine.Prefab(row.gameObject);
		canvas.Player = player;
		// SelectLevel is in Hidden and starts inactive, and nothing is enabled while the scene
		// builds, so PlayeMoveToLevel's OnEnable, which counts a level, runs only when the panel
		// is later opened.
		Wire(canvas).SelectLevel.gameObject.AddComponent<PlayeMoveToLevel>();
		Wire(Add<AudioManager>("AudioManager"));
		var strip = Add<LoadMore>("LoadMore", canvas.transform);
		strip.GameInfors = Items<ItemMore>(strip.transform);
	}

	static void BuildMap()
	{
		var camera = Add<CameraController>("Main Camera", null, new Vector3(0, 0, -10));
		camera.gameObject.AddComponent<Camera>();
		camera.Margin = new Vector2(2, 2);
		camera.Smoothing = new Vector2(5, 5);
		// A collider centred at (40, 5) with size 100 by 20 spans x from -10 to 90 and y from -5
		// to 15.
		camera.Bounds = Add<BoxCollider2D>("Bounds", null, new Vector3(40, 5));
		camera.Bounds.size = new Vector2(100, 20);
		Cannon("Cannon", false, new Vector3(20, 0));
		Cannon("FinalCannon", true, new Vector3(60, 0));
		Wire(Add<Boss>("BossMonster", null, new Vector3(80, 0)));
		// AddComponent returns the component and .gameObject leads back to the same object, so the
		// collider and the Animator both end up on BreakBridge.
		Add<BreakBridge>("BreakBridge", null, new Vector3(10, -1)).gameObject.AddComponent<BoxCollider2D>().gameObject.AddComponent<Animator>();
		Add<BreakFloor>("BreakFloor", null, new Vector3(30, -1)).gameObject.AddComponent<BoxCollider2D>();
	}

	static void Cannon(string name, bool final, Vector3 at)
	{
		// Each cannon gets its own ball template, built at the root and then taken out of the
		// scene by Prefab.
		var ball = Add<Pocket>("Pocket");
		ball.gameObject.AddComponent<BoxCollider2D>();
		var cannon = Add<Cannon>(name, null, at);
		cannon.gameObject.AddComponent<Animator>();
		cannon.Pocket = Engine.Prefab(ball.gameObject);
		cannon.speed = -5;
		cannon.SpeedFire = 2;
		cannon.IsFinalCannon = final;
		Wire(cannon);
	}

	static void BuildMoreGame()
	{
		Add<Camera>("Main Camera");
		var screen = Add<MoreGameLoad>("MoreGameLoad");
		screen.Loading = Add<Text>("Loading", screen.transform).transform;
		Wire(screen).GameInfors = Items<GameInfor>(screen.MoregameBoard);
	}

	/// <summary>
	/// Makes four entries named after the type plus an index, such as GameInfor0 to GameInfor3.
	/// Each is an Image with T added, and T's public ImageView field is set to that image; a T
	/// without that field makes GetField return null and the call throw.
	/// </summary>
	static List<T> Items<T>(Transform parent) where T : MonoBehaviour
	{
		return Enumerable.Range(0, 4).Select(i =>
		{
			var image = Add<Image>(typeof(T).Name + i, parent);
			var item = image.gameObject.AddComponent<T>();
			typeof(T).GetField("ImageView").SetValue(item, image);
			return item;
		}).ToList();
	}

	static T Add<T>(string name, Transform parent = null, Vector3 at = default(Vector3)) where T : Component
	{
		var g = new GameObject(name);
		// The parent is set without keeping the world position, so at is relative to the parent.
		g.transform.SetParent(parent, false);
		g.transform.localPosition = at;
		// For Transform this returns the object's own transform; any other type is added.
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}

	// Fills a script's empty public fields as the inspector would: texts, images and buttons inside its object, other
	// objects at the root, and blank placeholder sprites and clips named after their fields.
	static T Wire<T>(T script) where T : MonoBehaviour
	{
		// OrderBy is stable and puts false before true, so the container fields are filled before
		// the fields that are placed inside them.
		foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public).OrderBy(f => Inside.ContainsKey(f.Name)))
		{
			if (f.GetValue(script) != null)
				continue;
			if (f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip))
				f.SetValue(script, Activator.CreateInstance(f.FieldType));
			else if (f.FieldType == typeof(GameObject))
				f.SetValue(script, new GameObject(f.Name));
			else if (typeof(Component).IsAssignableFrom(f.FieldType))
			{
				// A field named in Inside goes under its container's object, and any other field
				// goes under the script's own object.
				var inside = Inside.ContainsKey(f.Name) ? ((Component)typeof(T).GetField(Inside[f.Name]).GetValue(script)).transform : script.transform;
				var g = Add<Transform>(f.Name, inside).gameObject;
				f.SetValue(script, g.GetComponent(f.FieldType) ?? g.AddComponent(f.FieldType));
				// A button also gets an Image on its object.
				if (f.FieldType == typeof(Button))
					g.AddComponent<Image>();
				g.SetActive(!Hidden.Contains(f.Name));
			}
			// Fields of any other type, such as numbers, strings and lists, are left as they are.
			var made = f.GetValue(script) as UnityEngine.Object;
			if (made != null)
				made.name = f.Name;
		}
		return script;
	}
}
