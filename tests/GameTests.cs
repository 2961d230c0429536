/*
 * Runs the game against the stub engine under xUnit. Each test instance builds a fresh scene with
 * Program.Load, sends console output to a StringWriter and steps one frame so every Start has run;
 * Play starts a game with Demarrer and steps frames, and Press sets one touch and steps a frame.
 * Scene, input and console are static and shared, hence no parallel runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Field initialisers run in order before the constructor, so the scene exists when "mainmenu"
	/// and "maingame" are looked up while still active.
	/// </summary>
	readonly mainmenu menu = Program.Load();
	readonly GameObject shown = GameObject.Find("mainmenu"), game = GameObject.Find("maingame");
	readonly System.IO.StringWriter log = new();

	public GameTests() {
		System.Console.SetOut(log);
		Engine.Frame();
	}

	/// <summary>
	/// Unlike Find, this also counts objects hidden through an inactive parent.
	/// </summary>
	static GameObject[] Named(string name) => Engine.scene.Where(g => g.name == name).ToArray();

	GameObject Play(int frames) {
		menu.Demarrer();
		for (int i = 0; i < frames; i++)
			Engine.Frame();
		return GameObject.Find("tete");
	}

	static void Press(TouchPhase phase, float x, float y) {
		Input.touches = new() { new Touch(new(x, y), phase) };
		Engine.Frame();
	}

	[Fact]
	public void DemarrerShowsTheGameAndPlays() {
		Play(1);
		Assert.True(!shown.activeInHierarchy && game.activeInHierarchy);
		Assert.Single(Named("serpent"));
	}

	[Fact]
	public void TopScoreHidesTheMenuAndNotTheGame() {
		menu.TopScore();
		Assert.False(shown.activeInHierarchy || game.activeInHierarchy);
	}

	[Fact]
	public void ExitAsksToQuit() {
		menu.Exit();
		Assert.True(Application.quit);
	}

	[Theory]
	[InlineData(KeyCode.Escape)]
	[InlineData(KeyCode.Menu)]
	[InlineData(KeyCode.Home)]
	public void AKeyBringsBackTheMenu(KeyCode key) {
		Input.keys.Add(key);
		Play(1);
		Assert.True(shown.activeInHierarchy);
	}

	[Fact]
	public void SnakesSpawnInQuickeningWaves() {
		Assert.Empty(Named("serpent"));
		Play(3);
		Assert.Equal(3, Named("serpent").Length);
		Assert.All(Named("serpent"), s => Assert.True(s.transform.position is { y: 7, x: >= -3.6f and <= 1.7f } && s.layer == LayerMask.NameToLayer("serpents")));
		while (Named("serpent").Length < 30)
			Engine.Frame();
		// The "\n" line ends match Console.WriteLine only where the newline is LF, as on Linux and
		// macOS.
		Assert.EndsWith("50\n45\n", log.ToString());
	}

	[Fact]
	public void ATouchMakesSpinsAndThrowsOneAcorn() {
		Play(0);
		Press(TouchPhase.Began, 120, 600);
		var gland = Assert.Single(Named("gland"));
		var body = gland.GetComponent<Rigidbody2D>();
		// x -1.5 is screen x 120 through the stub camera: (120 − 240) × 10 / 800.
		Assert.Equal(new Vector3(-1.5f, -4.5f, 10), gland.transform.position);
		Assert.Equal(LayerMask.NameToLayer("glands"), gland.layer);
		Press(TouchPhase.Moved, 130, 500);
		Assert.Equal(500, body.angularVelocity);
		Press(TouchPhase.Began, 300, 300);
		Press(TouchPhase.Ended, 200, 700);
		Assert.Equal(new Vector3(50000, 412500, 0), body.force);
		Press(TouchPhase.Began, 240, 100);
		Assert.Equal(2, Named("gland").Length);
	}

	[Fact]
	public void TheHeadChasesThePlayer() {
		var head = Play(2);
		var body = head.GetComponent<Rigidbody2D>();
		var snake = head.GetComponent<snakescript>();
		// Below, beside, then vitesse 0, then hit.
		foreach (var (vitesse, drag, way) in new[] { (1, 1, new Vector3(0, -1, 0)), (1, 1, new Vector3(1, 0, 0)), (0, 1, new Vector3()), (1, 0, new Vector3()) }) {
			(snake.vitesse, body.drag, body.impulse) = (vitesse, drag, new());
			GameObject.Find("joueur").transform.position = head.transform.position + way;
			Engine.Frame();
			// Expected is 60 times the offset: (0, -60, 0) below, (60, 0, 0) beside, and zero in
			// the last two rounds.
			Assert.InRange(System.Numerics.Vector3.Distance(way * 60, body.impulse), 0, 0.01f);
		}
	}

	[Fact]
	public void AnAcornBreaksASeenSnake() {
		var head = Play(2);
		var acorn = new Collision2D(menu.projectile);
		head.SendMessage("OnCollisionEnter2D", acorn);
		head.SendMessage("OnBecameVisible", null);
		head.SendMessage("OnCollisionEnter2D", new Collision2D(head));
		Assert.Equal(1, head.GetComponent<Rigidbody2D>().drag);
		head.SendMessage("OnCollisionEnter2D", acorn);
		// The head has no joint, so the ?? 0.1 default lets it pass the break-force check.
		Assert.All(head.transform.parent.children, p => Assert.True(p.GetComponent<Rigidbody2D>() is { drag: 0, gravityScale: 1 } && (p.GetComponent<DistanceJoint2D>()?.breakForce ?? 0.1f) == 0.1f));
	}

	[Fact]
	public void SeenPartsGoWithTheViewAndTheEmptySnakeAfter() {
		var snake = Play(2).transform.parent;
		// Copied first, because destroying a part removes it from this children list.
		foreach (var part in snake.children.Select(t => t.gameObject).ToArray()) {
			Engine.Frame();
			Assert.Contains(snake.gameObject, Engine.scene);
			part.SendMessage("OnBecameInvisible", null);
			Assert.Contains(part, Engine.scene);
			part.SendMessage("OnBecameVisible", null);
			part.SendMessage("OnBecameInvisible", null);
			Assert.DoesNotContain(part, Engine.scene);
		}
		// One more frame is needed for the now empty snake to leave the scene.
		Engine.Frame();
		Assert.DoesNotContain(snake.gameObject, Engine.scene);
	}

	[Fact]
	public void TheLogoJittersAroundItsSize() {
		var logo = GameObject.Find("logo").transform;
		for (int i = 0; i < 20; i++) {
			Engine.Frame();
			Assert.True(logo.localScale is { x: >= 1 and <= 1.25f, y: >= 1 and <= 1.25f, z: 1 });
		}
	}
}
