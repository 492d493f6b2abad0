/*
 * Each trigger contact increases the count and pushes the floor down by count/2 units. When the
 * count equals six, the floor is recycled.
 */
using UnityEngine;

public class BreakFloor : MonoBehaviour {

	public int countJumped;
	void Update ()
	{
		if (countJumped == 6)
		{
			gameObject.Recycle();
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		countJumped++;
		transform.Translate(new Vector2(0, -countJumped/2f))	;
	}
}
