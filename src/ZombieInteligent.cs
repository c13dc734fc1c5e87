/*
 * Drives each zombie and, through static fields, the shared player health, zombies-left count and
 * game-over flag. Each frame a living zombie starts walking and turning toward the player once
 * inside the sense distance, keeps chasing after that, and attacks within the attack distance,
 * costing 20 health whenever the camera's first audio source has stopped. A zombie retagged
 * "deadzombie" sinks, lowers the count and removes this script, while health at zero stops audio
 * and reloads MainScene after 2.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ZombieInteligent : MonoBehaviour
{
	//Zombie speeds
	private float zombieWalkSpeed = 8f;
	private float zombieRotationSpeed = 2.5f;
	private float zombieWalkSpeedAnimation = 5f;
	private float zombieAttackSpeedAnimation = 1f;
	private float zombieSenseDistance = 40f;
	private float zombieAttackDistance = 7f;
	/// <summary>
	/// Set on first entering sense range and never cleared, so an activated zombie keeps chasing
	/// from any distance.
	/// </summary>
	private bool isZombieActivated;
	private Animator anim;//to add animation script of the zombie
	private GameObject mainPlayer;
	private AudioSource[] zombieAudios;
	private AudioSource[] mainPlayerAudios;
	private Text txtHealth;
	private Text txtZombiesLeft;

	/// <summary>
	/// Static, so shared by every zombie; each zombie's Start resets them again, and the last one
	/// to run wins.
	/// </summary>
	private static int totalZombies;
	private static int totalPlayerHealth;
	private static bool isGameOver;
	
	void Start ()
	{

		isGameOver = false;
		totalPlayerHealth = 100;
		mainPlayer = GameObject.FindGameObjectWithTag ("mainplayer");
		mainPlayerAudios = GameObject.FindGameObjectWithTag ("MainCamera").GetComponents<AudioSource> ();
		anim = GetComponent<Animator> ();
		zombieAudios = GetComponents<AudioSource> ();
		txtHealth = GameObject.Find ("PlayerHealth").GetComponent<Text> ();
		txtZombiesLeft = GameObject.Find ("ZombieLeft").GetComponent<Text> ();
		// Counts only objects still tagged zombie at this moment.
		totalZombies = GameObject.FindGameObjectsWithTag ("zombie").Length;
		txtZombiesLeft.text = "Zombies left : " + totalZombies;

	}
	
	// Update is called once per frame
	void Update ()
	{

		if (totalPlayerHealth <= 0) {
			// Every zombie's Update reads the shared health, so this flag lets only the first one
			// end the game.
			if (!isGameOver) {
				Debug.Log ("Game Over");
				isGameOver = true;
				zombieAudios [0].Stop ();
				zombieAudios [1].Stop ();
				zombieAudios [2].Stop ();
				mainPlayerAudios [0].Stop ();
				mainPlayerAudios [1].Play ();
				Invoke ("restartGame", 2.5f);//Reset game
			}
		} else {		
			//Dead zombie
			if (tag == "deadzombie") {
				zombieAudios [0].Stop ();
				zombieAudios [1].Stop ();
				zombieAudios [2].Play ();
				// Drops the body 0.7 units just once, because Destroy(this) below stops this
				// script from updating again.
				transform.position = new Vector3 (transform.position.x, transform.position.y - 0.7f, transform.position.z);//Setting zombie
				totalZombies--;
				txtZombiesLeft.text = "Zombies left : " + totalZombies;
				if (totalZombies <= 0) {
					allZombiesDead ();
				}
				// Removes only this component, leaving the corpse object in the scene.
				Destroy (this);
			} else {
				float distanceToPlayer = Vector3.Distance (transform.position, mainPlayer.transform.position);//Calculate distance between player and zombie
				if (distanceToPlayer > zombieSenseDistance) {
					anim.SetInteger ("zombieState", 0);
					if (!isZombieActivated) {
						zombieAudios [0].Stop ();
					}
					zombieAudios [1].Stop ();
					if (isZombieActivated) {
						walksTowardsTarget ();
					}
				//Walk zombie
				} else if (distanceToPlayer <= zombieSenseDistance && distanceToPlayer >= zombieAttackDistance) {
					isZombieActivated = true;
					walksTowardsTarget ();
				} else {
					//Attack at a surprise
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("AttackZombie")) {//Changing zombie animation speed
						anim.speed = zombieAttackSpeedAnimation;
					}
					//play Zombie Audio Source:Go Attack 
					anim.SetInteger ("zombieState", 2);
					if (!zombieAudios [1].isPlaying) {
						zombieAudios [1].Play ();
						zombieAudios [0].Stop ();
					}
					//play main player Audio Source And Attacked:Attacked Music
					if (!mainPlayerAudios [0].isPlaying) {
						mainPlayerAudios [0].Play ();
						totalPlayerHealth -= 20;
						txtHealth.text = "Health : " + totalPlayerHealth + "%";
					}
				}
			}



		}
		// Every zombie checks Escape; on Android the app is sent to the background rather than
		// quit.
		if (Input.GetKeyUp (KeyCode.Escape)) {
		if (Application.platform == RuntimePlatform.Android) {
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				currentActivity.Call<bool> ("moveTaskToBack", true);
		} else {
			Application.Quit();
		}
		}

	} 
	//Zombie walk towards player
	private void walksTowardsTarget ()
	{
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("WalkZombie")) {//Changing zombie animation speed
			anim.speed = zombieWalkSpeedAnimation;
		}
		//play Zombie Audio Source:Go Walk
		anim.SetInteger ("zombieState", 1);
		// Moves at most 8 units per second straight at the player, while the rotation eases toward
		// it by 2.5 times the frame time each frame.
		transform.position = Vector3.MoveTowards (transform.position, mainPlayer.transform.position, zombieWalkSpeed * Time.deltaTime);
		Quaternion rotationToPlayer = Quaternion.LookRotation (mainPlayer.transform.position - transform.position);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotationToPlayer, Time.deltaTime * zombieRotationSpeed);
		if (!zombieAudios [0].isPlaying) {
			zombieAudios [0].Play ();
			zombieAudios [1].Stop ();
		}
	}
	
	//For Reset Game when Main Player death
	private void restartGame ()
	{
		SceneManager.LoadScene ("MainScene");
	}
	/// <summary>
	/// Stops this zombie's and the camera's tracks before playing the victory sound found by name.
	/// </summary>
	private void allZombiesDead ()
	{
		mainPlayerAudios [0].Stop ();
		mainPlayerAudios [1].Stop ();
		zombieAudios [0].Stop ();
		zombieAudios [1].Stop ();
		zombieAudios [2].Stop ();
		GameObject.Find ("AllZombiesDeadSound").GetComponent<AudioSource> ().Play ();
	}
	void OnTriggerEnter (Collider other)
	{
	
	}
	
	void OnTriggerExit (Collider other)
	{
	
	}
}
