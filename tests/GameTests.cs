/*
 * Each test gets a fresh instance, which sends Console output into a buffer, builds MainScene and
 * steps one frame so every Start has run. Tests then drive Engine.Step in fixed 0.02 s frames and
 * check printed lines, positions, tags, Animator values and which AudioSources are playing.
 * Engine's static fields outlive each instance, so a test that changes one puts it back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Debug.Log writes through Console, so this buffer holds every sound played and every text
	/// change since the test began.
	/// </summary>
	System.IO.StringWriter output = new ();
	GameObject[] zombies;

	public GameTests ()
	{
		System.Console.SetOut (output);
		Engine.scenes ["MainScene"] = MainScene.Build;
		SceneManager.LoadScene ("MainScene");
		zombies = GameObject.FindGameObjectsWithTag ("zombie");
		Run (0.02f);
	}

	void Run (float seconds, string until = null)
	{
		// Run(0.48f) steps 24 frames; with a line given, it stops once that line has appeared, and
		// a null line is never matched, so it never stops early.
		for (int i = 0; i < seconds * 50 && Count (until) == 0; i++)
			Engine.Step (0.02f);
	}

	/// <summary>
	/// Lines are trimmed before the exact compare, and the counts include lines printed in the
	/// constructor.
	/// </summary>
	int Count (string line) => output.ToString ().Split ('\n').Count (l => l.Trim () == line);

	void Printed (int times, string line) => Assert.Equal (times, Count (line));

	object State (int zombie) => zombies [zombie].GetComponent<Animator> ().values ["zombieState"];

	/// <summary>
	/// The sound index is the AudioSource's add order in Build.
	/// </summary>
	bool Playing (GameObject owner, int sound) => owner.GetComponents<AudioSource> () [sound].isPlaying;

	void Shoot () => GameObject.Find ("Gun").GetComponent<GunScript> ().playerGunFireButton ();

	[Fact]
	public void Start () => Printed (1, "ZombieLeft: Zombies left : 3");

	[Fact]
	public void SenseAndChase ()
	{
		Run (0.48f);
		// Zombie 0 moved from z = 20 to 16 over the 25 frames, or 0.5 s, run so far.
		Assert.Equal (16f, zombies [0].transform.position.z, 3);
		Assert.Equal (1, State (0));
		Assert.True (Playing (zombies [0], 0));
		Assert.Equal (0, State (2));
		// The player is moved far behind, and 25 more frames take the zombie a further 4 units, to
		// z = 12.
		GameObject.Find ("Player").transform.position = new Vector3 (0f, 0f, -100f);
		Run (0.5f);
		Assert.Equal (12f, zombies [0].transform.position.z, 3);
		Printed (2, "Zombie plays walk");
	}

	[Fact]
	public void Attack ()
	{
		Run (1.8f);
		Assert.Equal (2, State (0));
		Assert.True (Playing (zombies [0], 1));
		Printed (1, "PlayerHealth: Health : 80%");
		Printed (0, "PlayerHealth: Health : 60%");
	}

	[Fact]
	public void GameOver ()
	{
		Run (10f, "Game Over");
		Assert.True (Playing (GameObject.Find ("Camera"), 1));
		Run (2.4f);
		// Build printed the first 100% line in the constructor; a second one means the text was
		// set again, which happens only after this last 0.2 s.
		Printed (1, "PlayerHealth: Health : 100%");
		Run (0.2f);
		Printed (2, "PlayerHealth: Health : 100%");
		Printed (1, "Game Over");
	}

	[Fact]
	public void Fire ()
	{
		// Turns the gun to face +X, so the 150 force shows up as x velocity while the bullet still
		// starts at the emitter, at (0, 0, 1).
		GameObject.Find ("Gun").transform.rotation = Quaternion.LookRotation (new Vector3 (1f, 0f, 0f));
		Shoot ();
		Printed (1, "Gun plays gunshot");
		GameObject bullet = GameObject.Find ("Bullet");
		Assert.Equal (new Vector3 (0f, 0f, 1f), bullet.transform.position);
		Assert.Equal (150f, bullet.GetComponent<Rigidbody> ().velocity.x, 3);
		Run (0.48f);
		Assert.NotNull (GameObject.Find ("Bullet"));
		// The bullet outlives 24 frames after the shot but is gone within two more frames, between
		// 0.48 s and 0.52 s.
		Run (0.04f);
		Assert.Null (GameObject.Find ("Bullet"));
	}

	[Fact]
	public void Kill ()
	{
		// The gun faces +Z, towards zombie 0; from z = 1 at 150 units/s the bullet closes the 16.5
		// gap to touching (radii 0.5 + 2) in about 0.11 s.
		Shoot ();
		Run (0.5f, "Zombie plays death");
		Assert.Equal (true, zombies [0].GetComponent<Animator> ().values ["isZombieDead"]);
		Assert.Equal ("deadzombie", zombies [0].tag);
		Assert.Equal (-0.7f, zombies [0].transform.position.y, 3);
		Assert.True (Playing (zombies [0], 2));
		Printed (1, "ZombieLeft: Zombies left : 2");
		Shoot ();
		Run (0.5f);
		Printed (0, "ZombieLeft: Zombies left : -1");
		Printed (1, "AllZombiesDeadSound plays victory");
	}

	[Fact]
	public void TriggerSound ()
	{
		Run (2.5f);
		Printed (1, "Gate plays creak");
	}

	[Fact]
	public void BackKey ()
	{
		Engine.released.Add (KeyCode.Escape);
		// One frame is enough, since the released key is cleared when that frame ends.
		Run (0.02f);
		Assert.True (Engine.quit);
		// Quit only sets this static flag, so it is cleared before the next check and stays false
		// for other tests.
		Engine.quit = false;
		Application.platform = RuntimePlatform.Android;
		Engine.released.Add (KeyCode.Escape);
		Run (0.02f);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.False (Engine.quit);
		// Arguments are joined with ToString, so true prints as True.
		Printed (3, "com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack(True)");
	}
}
