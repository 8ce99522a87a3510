using UnityEngine;

public class BulletController : MonoBehaviour {

	/// <summary>
	/// Units per second along x and y, scaled by frame time.
	/// </summary>
	public Vector2 speed = new Vector2(20,0);

	// Update is called once per frame
	void Update () {
        // Check is pause state
        if (!Globalizer.IsPause)
        {
            // Bullets change its position
            Vector3 movement = new Vector3(speed.x, speed.y, 0);
            movement *= Time.deltaTime;
            transform.Translate(movement);

            // Is bullet visible by camera?
            if (transform.position.x > Camera.main.transform.position.x &&
                !GetComponent<Renderer>().IsVisibleFrom(Camera.main))
            {
                // Destroy bullets which is out of screen
                Destroy(gameObject);
            }
        }
	}
		
    void OnTriggerEnter2D(Collider2D collider)
    {
        var enemyController = collider.gameObject.GetComponent<EnemyController>();
        // Bullets hit the air enemy
        if (enemyController != null && enemyController.enemyType == EnemyType.Air)
        {
            var explosion = this.GetComponent<ExplosionController>();
            if (explosion != null)
            {
                explosion.Explode(this.transform.position);
            }


            Destroy(this.gameObject);

            // Points are added before the enemy reacts, even though this bullet is already queued
            // for destroy.
            Globalizer.Point += enemyController.Point;
            if (enemyController.Spell != null)
            {
                enemyController.SpellRelease();
            }
            else
            {
                enemyController.Hitted();
            }
        }
    }
}
