using UnityEngine;

public class Player : MonoBehaviour {

	// Jumps made since the player left the ground; CharacterController2D sets it back to 0 on landing.
	public int countJump;
}
