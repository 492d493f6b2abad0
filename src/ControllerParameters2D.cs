/*
 * Jump settings for CharacterController2D: the jump rule, the jump speed, and gravity per second.
 */
using System;

[Serializable]
public class ControllerParameters2D {

	public enum JumpBehavior
	{
		CanJumpOnGround,
		CanJumpTwice,
		CanJumpAnyWhere
	}

	public JumpBehavior JumpRestrictions;

	public float JumpMagnitude = 12;

	public float Gravity = -25;
}
