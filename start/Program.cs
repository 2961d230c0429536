// The start: the engine's part of loading the scene and its prefabs, then a short session.
using UnityEngine;

public static class Program {
	// Replaces the scene before; mainmenu sits on the camera, which stays active.
	public static mainmenu Load() {
		// Scene and input are static, and every test builds its own game through Load, so without
		// this the objects and keys of an earlier Load would still be found.
		Engine.scene.Clear();
		Input.touches.Clear();
		Input.keys.Clear();
		var camera = new GameObject("camera");
		Camera.main = camera.AddComponent<Camera>();
		var menu = camera.AddComponent<mainmenu>();
		// Prefab builds the acorn once and destroys it at once, so it stays inactive and out of
		// the scene; with no serpent, Part gives it no joint.
		menu.projectile = Engine.Prefab(() => Part("gland"));
		menu.ennemi = Engine.Prefab(Snake);
		// Logo and player hang under two separate parents, so hiding "mainmenu" or "maingame"
		// hides them through activeInHierarchy.
		new GameObject("logo", new GameObject("mainmenu")).AddComponent<logoscript>();
		new GameObject("joueur", new GameObject("maingame")).transform.position = new Vector3(0, -4, 0);
		return menu;
	}

	static GameObject Snake() {
		var serpent = new GameObject("serpent");
		serpent.AddComponent<destroywhenempty>();
		var head = Part("tete", serpent).AddComponent<snakescript>();
		head.vitesse = 10;
		head.corps1 = Part("corps1", serpent);
		head.corps2 = Part("corps2", serpent);
		head.corps3 = Part("corps3", serpent);
		head.queue = Part("queue", serpent);
		return serpent;
	}

	// The parts after a snake's head are held to the one before.
	static GameObject Part(string name, GameObject serpent = null) {
		var part = new GameObject(name, serpent);
		part.AddComponent<Rigidbody2D>().drag = 1;
		part.AddComponent<destroywhennotvisible>();
		// The new part is already a child here, so the head sees a count of 1 and gets no joint,
		// while corps1 sees 2 and gets one.
		if (serpent?.transform.childCount > 1)
			part.AddComponent<DistanceJoint2D>();
		return part;
	}

	static void Main() {
		var menu = Load();
		Engine.Frame();
		menu.Demarrer();
		for (int i = 0; i < 5; i++)
			Engine.Frame();
		foreach (var touch in new Touch[] { new(new(240, 100), TouchPhase.Began), new(new(270, 400), TouchPhase.Moved), new(new(300, 700), TouchPhase.Ended) }) {
			Input.touches = new() { touch };
			Engine.Frame();
		}
		// Find skips inactive objects, so this is the acorn thrown by the touches above, not the
		// destroyed prefab.
		var gland = GameObject.Find("gland").GetComponent<Rigidbody2D>();
		var head = GameObject.Find("tete");
		head.SendMessage("OnBecameVisible", null);
		head.SendMessage("OnCollisionEnter2D", new Collision2D(gland.gameObject));
		head.SendMessage("OnBecameInvisible", null);
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame();
		menu.TopScore();
		menu.Exit();
		if (Application.quit)
			System.Console.WriteLine($"acorn force {gland.force}; hit snake drag {head.GetComponent<Rigidbody2D>().drag}");
	}
}
