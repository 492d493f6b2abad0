/*
 * Keeps the first AudioManager in instance across scene loads and destroys the objects of later
 * copies; PlaySingle swaps efxSource's clip and plays it.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource efxSource;

	public static AudioManager instance = null;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
	}

	public void PlaySingle(AudioClip clip)
	{
		efxSource.clip = clip;
		efxSource.Play();
	}
}
