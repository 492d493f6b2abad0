/*
 * Counts trigger hits from objects carrying a Pocket and plays a hit sound for each one. Every
 * frame it shows the boss's remaining health as currentLevel × 2 + 1 − hits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss : MonoBehaviour {

	public int numberToDie;
	public AudioClip Hit;

	void Update ()
	{
		Canvans.instance.BossHealth.text = ((PlayeMoveToLevel.currentLevel * 2 + 1) - numberToDie).ToString();
	}
	
	
	void OnTriggerEnter2D (Collider2D other)
	{
		Pocket otherDie = other.GetComponent<Pocket> ();
		if (otherDie == null)
			return;
		numberToDie++;
		AudioManager.instance.PlaySingle (Hit);
	}
}
