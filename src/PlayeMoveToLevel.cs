using UnityEngine;

// On the level-select panel: each time the panel opens, the player moves on to the next level.
public class PlayeMoveToLevel : MonoBehaviour {

	public static int currentLevel;

	void OnEnable()
	{
		currentLevel++;
	}
}
