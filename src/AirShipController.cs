/*
 * Controls the player airship. Each frame it counts down three cooldown timers and reads Space, A
 * and F to fire a bullet, drop a bomb or release a flare. It also ends the game when the ship
 * collides with certain enemies. Each action has its own gate property, which needs its timer to
 * have run out, its prefab to be set and the game not to be paused. Bombs and flares also need a
 * positive count in Globalizer, and the ship calls Globalizer.useBomb or UseFlare before spawning
 * one. Flares also decide collisions: a Weapon-type enemy only destroys the ship while no object
 * named Flare_Name exists in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class AirShipController : MonoBehaviour {
	
	[Header("Bomb Management", order = 1)]
	[Space(10, order = 1)]
	public GameObject bombPrefab;
	public AudioClip bombDropSound;

	[Space(10, order = 2)]
	[Header("Bullet Management", order = 2)]
	public GameObject Bullet;
	public AudioClip GunShootSound;

	[Header("Flare Management", order = 3)]
	[Space(10, order =3)]
	public GameObject Flare;
	public AudioClip FlareSound;

	private float _bomb_waiting = 0;
	private float _bullet_waiting = 0;
	private float _flare_waiting = 0;

	public float Bomb_CoolDown = .25f;
	public float Bullet_CoolDown = .5f;
	public float Flare_CoolDown = 1f;

	public string Flare_Name = "Flare(Clone)";

	// Use this for initialization
	void Start () {
		_bomb_waiting = 0;
		_bullet_waiting = 0;
		_flare_waiting = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Disabling the Animator while paused freezes the ship's animation, in step with the pause
		// checks in the gate properties.
		GetComponent<Animator>().enabled = !Globalizer.IsPause;

		// Timers keep falling below zero. A gate opens at zero or less, and each use resets its
		// timer to the cooldown, so Bomb_CoolDown 0.25 allows at most four bombs per second.
		_bomb_waiting -= Time.deltaTime;
		_bullet_waiting -= Time.deltaTime;
		_flare_waiting -= Time.deltaTime;

		if (Input.GetKeyDown(KeyCode.Space)) { GunShoot(); }
		if (Input.GetKeyDown(KeyCode.A)) { BombDrop(); }
		if (Input.GetKeyDown(KeyCode.F)) { FlareDrop(); }
	}

	public void FlareDrop()
	{
		if (CanUseFlare) 
		{
			Globalizer.UseFlare();
			var flareObject = GameObject.Instantiate(Flare);
			flareObject.transform.position = this.transform.position;
			AudioSource.PlayClipAtPoint(FlareSound, this.transform.position);
			_flare_waiting = Flare_CoolDown;
		}
	}

	bool CanUseFlare
	{ 
		get { return _flare_waiting <= 0 && Flare != null && !Globalizer.IsPause && Globalizer.FlareCount > 0; }
	} 

	bool NoFlare
	{
		// GameObject.Find matches by exact name, and the default "Flare(Clone)" is the name Unity
		// gives an instance made by Instantiate from a prefab named Flare.
		get { return GameObject.Find(Flare_Name) == null; }
	}

	void OnTriggerEnter2D(Collider2D collider)
    {
        var enemyController = collider.gameObject.GetComponent<EnemyController>();

        if (enemyController != null)
        {
            // Air enemies always destroy the ship, while Weapon enemies do so only when no flare
            // is present.
            if (enemyController.enemyType == EnemyType.Air 
                || (NoFlare && enemyController.enemyType == EnemyType.Weapon))
            { 
                Destroy(collider.gameObject);
                // StartCoroutine runs Explosion up to its first yield at once, so the explosion
                // and the ship's destruction happen before the GameOver scene load is requested.
                StartCoroutine("Explosion");
                SceneManager.LoadScene("GameOver");
            }
        }
    }

	IEnumerator Explosion()
    {
        var explosionController = GetComponent<ExplosionController>();
        if (explosionController != null)
        {
            explosionController.Explode(this.transform.position);
        }
        Destroy(this.gameObject);
        yield return new WaitForSeconds(1f);
    }

	public void GunShoot()
	{
		if (CanShoot) 
		{
			var bullet = GameObject.Instantiate(Bullet);
			bullet.transform.position = this.transform.position;
			AudioSource.PlayClipAtPoint(GunShootSound, this.transform.position);
			_bullet_waiting = Bullet_CoolDown;
		}
	}

	bool CanShoot
	{ 
		get { return _bullet_waiting <= 0 && !Globalizer.IsPause && Bullet != null; }
	} 

	public void BombDrop()
	{
		if (CanDrop) 
		{
			Globalizer.useBomb();
			var bombObject = GameObject.Instantiate(bombPrefab);
			// The bomb spawns half a unit below the ship's centre.
			bombObject.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - .5f, this.transform.position.z);
			AudioSource.PlayClipAtPoint(bombDropSound, this.transform.position);
			_bomb_waiting = Bomb_CoolDown;
		}
	}

	bool CanDrop
	{ 
		get { return _bomb_waiting <= 0 && Globalizer.BombCount > 0 && !Globalizer.IsPause && bombPrefab != null ; }
	} 

}
