using UnityEngine;

public class PlayAudio : MonoBehaviour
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
		// A sound that is already playing is not restarted by a second trigger entry.
		if (!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play();
		}
	}

	void OnTriggerExit (Collider other)
	{
	}
}
