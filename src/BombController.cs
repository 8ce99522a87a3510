/*
 * Bomb trigger handler: touching a collider named in bombDetectors or a Ground-type enemy plays
 * the bomb's explosion, removes the bomb and, for enemies, adds the enemy's points, then releases
 * the enemy's spell or marks it hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombController : MonoBehaviour {

    private List<string> bombDetectors = new List<string> { "GroundLevel" };

    void OnTriggerEnter2D(Collider2D collider)
    {
    	var enemyController = collider.gameObject.GetComponent<EnemyController>();

        // When bombs touch the ground or tank
        if (bombDetectors.Contains(collider.name) ||
             (enemyController != null && enemyController.enemyType == EnemyType.Ground))
        {
            var explosion = this.GetComponent<ExplosionController>();
            if(explosion != null)
            {
                explosion.Explode(this.transform.position);
            }

            // Destroy takes effect at the end of the frame, so the scoring below still runs after
            // this call.
            Destroy(this.gameObject);

            if (enemyController != null)
            {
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
		
}
