/*
 * Spawns Pocket projectiles at Ngoi with a set speed, starts the firing animation and plays a
 * sound. A regular cannon fires on repeat every SpeedFire seconds from Start. A final cannon fires
 * only when a Player enters its trigger, then waits three seconds of cooldown, counted in Update,
 * before it can fire again.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {
	
	public GameObject Pocket;
	public Transform Ngoi;
	/// <summary>
	/// The animator is frozen at speed 0 until Fire sets it to 1, and EndAnim freezes it again.
	/// </summary>
	Animator anim;
	public float speed;

	public float SpeedFire;
	public bool IsFinalCannon;

	float coolDown;
	bool AlloFire = true;

	public AudioClip FireSound;

	void Fire()
	{
		var pocket = Pocket.Spawn(Ngoi.position).GetComponent<Pocket>();
		pocket.setSpeed(speed);
		anim.speed = 1;
		AudioManager.instance.PlaySingle(FireSound);
	}

	void Update()
	{
		if (!AlloFire)
		{
			coolDown += Time.deltaTime;
		}
		// The cooldown only grows while firing is blocked, so reaching 3 re-arms the cannon and
		// resets the count.
		if (coolDown >= 3)
		{
			AlloFire = true;
			coolDown = 0;
		}
	}

	void Start()
	{
		anim = GetComponent<Animator> ();
		anim.speed = 0;
		if (IsFinalCannon == false)
			InvokeRepeating ("Fire", 1f, SpeedFire);
	}

	public void EndAnim()
	{
		anim.speed = 0;
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		Player otherDie = other.GetComponent<Player> ();
		if (otherDie == null)
			return;
		if (IsFinalCannon == true && AlloFire == true)
		{
			Fire();
			AlloFire = false;
		}
	}
}
