/*
 * Moves the player under gravity while it is airborne and lands it when it enters a trigger while
 * not rising. Jump sets the upward speed and leaves the ground, and CanJump and CanJumpTwice read
 * the jump rule from Parameters.
 */
using UnityEngine;

public class CharacterController2D : MonoBehaviour {

	public ControllerParameters2D Parameters = new ControllerParameters2D();

	public Vector2 Velocity;

	public bool IsGrounded = true;

	public bool CanJump
	{
		get
		{
			if (Parameters.JumpRestrictions == ControllerParameters2D.JumpBehavior.CanJumpAnyWhere)
				return true;
			if (Parameters.JumpRestrictions == ControllerParameters2D.JumpBehavior.CanJumpOnGround)
				return IsGrounded;
			// Under the CanJumpTwice rule CanJump is false; that rule is answered by CanJumpTwice.
			return false;
		}
	}

	public bool CanJumpTwice
	{
		get { return Parameters.JumpRestrictions == ControllerParameters2D.JumpBehavior.CanJumpTwice; }
	}

	public void Jump()
	{
		Velocity.y = Parameters.JumpMagnitude;
		IsGrounded = false;
	}

	void Update()
	{
		if (IsGrounded)
			return;
		// With the defaults, a jump starts at 12 and loses 25 × 0.02 = 0.5 per 0.02-second frame,
		// so it is 11.5 after one frame.
		Velocity.y += Parameters.Gravity * Time.deltaTime;
		transform.Translate(Velocity * Time.deltaTime);
	}

	// The level's floors are triggers: touching one while falling lands the player.
	void OnTriggerEnter2D(Collider2D other)
	{
		// A rising player passes up through a floor without landing.
		if (IsGrounded || Velocity.y > 0)
			return;
		IsGrounded = true;
		Velocity.y = 0;
		// Needs a Player component on the same object; landing also clears its jump count.
		GetComponent<Player>().countJump = 0;
	}
}
