// The start: builds MainScene in code, as its asset would, and runs the frames as the engine does.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class MainScene
{
	// A blank placeholder clip.
	static void Sound (GameObject owner, string clip, float seconds) => owner.AddComponent<AudioSource> ().clip = AudioClip.Create (clip, (int) (seconds * 8000), 1, 8000, false);

	/// <summary>
	/// Creates a named object at (x, 0, z), so every placed object sits on the ground plane with y
	/// fixed at zero.
	/// </summary>
	static GameObject Place (string name, float x, float z) => new GameObject (name) { transform = { position = new Vector3 (x, 0f, z) } };

	/// <summary>
	/// Main and the tests register this as MainScene's builder, and LoadScene runs it after
	/// clearing objects and timers, so each load makes every object afresh.
	/// </summary>
	public static void Build ()
	{
		new GameObject ("Player").tag = "mainplayer";
		GameObject camera = new GameObject ("Camera") { tag = "MainCamera" };
		// AudioSources come back in the order they were added, so hurt is the camera's first
		// source and gameover its second, which is the index the tests read.
		Sound (camera, "hurt", 1f);
		Sound (camera, "gameover", 4f);
		new GameObject ("PlayerHealth").AddComponent<Text> ().text = "Health : 100%";
		new GameObject ("ZombieLeft").AddComponent<Text> ();
		Sound (new GameObject ("AllZombiesDeadSound"), "victory", 3f);
		// Three zombies in a line on x = 0, ahead of the Player at the origin;
		// FindGameObjectsWithTag returns them in this order, so zombie 0 is the nearest at z = 20.
		foreach (float z in new [] { 20f, 30f, 50f }) {
			GameObject zombie = Place ("Zombie", 0f, z);
			zombie.tag = "zombie";
			zombie.AddComponent<Animator> ();
			zombie.AddComponent<SphereCollider> ().radius = 2f;
			// Walk, attack and death are the zombie's sources 0, 1 and 2, in that order.
			Sound (zombie, "walk", 2f);
			Sound (zombie, "attack", 1f);
			Sound (zombie, "death", 2f);
			zombie.AddComponent<ZombieInteligent> ();
		}
		// A prefab, not a live object.
		GameObject bullet = new GameObject ("Bullet");
		// Taken out of the live list so it gets no Start, Update, motion or trigger calls and Find
		// cannot see it; only copies made by Instantiate join the scene.
		Engine.objects.Remove (bullet);
		bullet.AddComponent<Rigidbody> ();
		bullet.AddComponent<SphereCollider> ();
		bullet.AddComponent<BulletCollider> ();
		GameObject gun = new GameObject ("Gun");
		Sound (gun, "gunshot", 0.3f);
		GunScript script = gun.AddComponent<GunScript> ();
		script.Bullet = bullet;
		// The emitter at z = 1 is where each fired bullet starts.
		script.Bullet_Emitter = Place ("Bullet_Emitter", 0f, 1f);
		script.Bullet_Forward_Force = 150f;
		GameObject gate = Place ("Gate", 3f, 12f);
		// Spheres touch when their centres are closer than the sum of their radii, here 1.5 + 2 =
		// 3.5 against a zombie; on x = 0 that starts below z ≈ 13.8, since √(3.5² − 3²) ≈ 1.8 from
		// z = 12.
		gate.AddComponent<SphereCollider> ().radius = 1.5f;
		Sound (gate, "creak", 2f);
		gate.AddComponent<PlayAudio> ();
	}

	public static void Main ()
	{
		Engine.scenes ["MainScene"] = Build;
		SceneManager.LoadScene ("MainScene");
		while (!Engine.quit) {
			// Each frame advances game time by a fixed 0.02 s and sleeps about as long, so game
			// time runs close to real time.
			Engine.Step (0.02f);
			System.Threading.Thread.Sleep (20);
			// KeyAvailable throws when input is redirected, so the check comes first and piped
			// input simply reads no keys.
			while (!Console.IsInputRedirected && Console.KeyAvailable) {
				ConsoleKey key = Console.ReadKey (true).Key;
				if (key == ConsoleKey.Spacebar)
					GameObject.Find ("Gun").GetComponent<GunScript> ().playerGunFireButton ();
				if (key == ConsoleKey.Escape)
					Engine.released.Add (KeyCode.Escape);
			}
		}
	}
}
