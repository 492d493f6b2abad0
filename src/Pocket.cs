using UnityEngine;

// The cannon ball: flies sideways at the cannon's speed.
public class Pocket : MonoBehaviour {

	float speed;

	public void setSpeed(float speed)
	{
		this.speed = speed;
	}

	void Update()
	{
		transform.Translate(new Vector2(speed * Time.deltaTime, 0));
	}
}
