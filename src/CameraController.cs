/*
 * Moves an orthographic camera toward the Player found at Start, but only on an axis where the
 * camera is more than Margin away from the player. The camera eases toward the player at a rate of
 * Smoothing × deltaTime. It is then clamped so the view stays inside Bounds, whose corners are
 * cached at Start.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	/// <summary>
	/// The game character this camera will be following
	/// </summary>
	public Transform player;
	
	public Vector2 Margin, Smoothing;

	public BoxCollider2D Bounds;

	private Vector3 _min, _max;

	public bool IsFollowing { get; set; }

	public void Start()
	{
		_min = Bounds.bounds.min;
		_max = Bounds.bounds.max;
		IsFollowing = true;
		player = FindObjectOfType<Player>().transform;
	}

	public void Update()
	{
		var x = transform.position.x;
		var y = transform.position.y;
		
		if (IsFollowing)
		{
			if (Mathf.Abs(x - player.position.x) > Margin.x)
				x = Mathf.Lerp(x, player.position.x, Smoothing.x * Time.deltaTime);

			if (Mathf.Abs(y - player.position.y) > Margin.y)
			{
				y = Mathf.Lerp(y, player.position.y, Smoothing.y * Time.deltaTime);
			}
		}
		
		// The half-width is the orthographic half-height times the aspect ratio. For example, a
		// size of 5 on a 16:9 screen gives about 8.89. The clamp on the next lines keeps the
		// screen edges inside Bounds.
		var cameraHalfWidth = GetComponent<Camera>().orthographicSize * ((float)Screen.width / Screen.height);
		
		x = Mathf.Clamp(x, _min.x + cameraHalfWidth, _max.x - cameraHalfWidth);
		y = Mathf.Clamp(y, _min.y + GetComponent<Camera>().orthographicSize, _max.y - GetComponent<Camera>().orthographicSize);
		
		transform.position = new Vector3(x, y, transform.position.z);
	}

}
