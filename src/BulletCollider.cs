using UnityEngine;

public class BulletCollider : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "zombie") {
			other.GetComponent<Animator> ().SetBool ("isZombieDead", true);
			// Retagging stops a second bullet from killing the same zombie again, and it is how
			// ZombieInteligent finds the death.
			other.tag = "deadzombie";
		}
	}
	
	void OnTriggerExit (Collider other)
	{
	}
}
