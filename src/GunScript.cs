/*
 * Each playerGunFireButton call plays the first cached AudioSource, spawns Bullet at the emitter
 * and launches it; Start must run first to fill gunAudios.
 */
using UnityEngine;

public class GunScript : MonoBehaviour
{
	private AudioSource[] gunAudios;
	public GameObject Bullet_Emitter;
	public GameObject Bullet;
	public float Bullet_Forward_Force;

	// Use this for initialization
	void Start ()
	{
		gunAudios = GetComponents<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	public void playerGunFireButton ()
	{
		gunAudios [0].Play ();
		GameObject firedBullet = Instantiate (Bullet, Bullet_Emitter.transform.position, Bullet_Emitter.transform.rotation);
		// Local +Z scaled by the force becomes a world velocity, so shots follow this object's
		// facing.
		firedBullet.GetComponent<Rigidbody> ().velocity = transform.TransformDirection (new Vector3 (0f, 0f, Bullet_Forward_Force));
		Destroy (firedBullet, 0.5f);
	}
}
