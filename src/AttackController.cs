/*
 * Makes an object spawn copies of Weapon at its own position at random intervals, drawn between
 * CoolDownRange.x and CoolDownRange.y, up to ShootCount times; the timer only runs while the game
 * is not paused.
 */
using UnityEngine;

public class AttackController : MonoBehaviour {

	public GameObject Weapon;
	public Vector2 CoolDownRange;
	public int ShootCount = 1;

	private float waitingTime;

	// Use this for initialization
	void Start () {
		waitingTime = Random.Range(CoolDownRange.x, CoolDownRange.y);
	}
	
	// Update is called once per frame
	void Update () {
		if (!Globalizer.IsPause) {
			waitingTime -= Time.deltaTime;

			if (CanAttack) {
				Attack ();
			}
		
		}
	}

	public void Attack()
	{
        var weapon = GameObject.Instantiate(Weapon);
		weapon.transform.position = this.transform.position;

        // Once ShootCount reaches zero, CanAttack stays false, so a ShootCount of 1 fires a single
        // shot.
        ShootCount--;
        
		waitingTime = Random.Range(CoolDownRange.x, CoolDownRange.y);
    }

	bool CanAttack
	{ 
		get { return waitingTime <= 0 && ShootCount > 0 ; }
	} 
}
