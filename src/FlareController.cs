/*
 * Flare with a pausable lifetime: Start copies FlareLife into a private countdown, and Update
 * lowers that countdown by frame time while the game is unpaused and destroys the flare once it
 * runs out. A flare that touches a Weapon-type enemy explodes, removes itself, adds the enemy's
 * points, and then releases the enemy's spell or marks it hit.
 */
using UnityEngine;

public class FlareController : MonoBehaviour
{
    private float _flareLife;

    //flare life
    public float FlareLife = 1.0f;

    void Start()
    {
        _flareLife = FlareLife;
    }

    // Update is called once per frame
    void Update()
    {
        // Check game is paused or not.
        if (!Globalizer.IsPause)
        {
            // The flare is destroyed on the frame after the countdown crosses zero; for example,
            // 0.01 left minus a 0.016 frame gives -0.006, and the flare goes on the next frame.
            if (_flareLife <= 0)
            {
                Destroy(gameObject);
            }
            else
            {
                _flareLife -= (Time.deltaTime);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        var enemyController = collider.gameObject.GetComponent<EnemyController>();
        // Check is hits the flares weapon.
        if (enemyController != null && enemyController.enemyType == EnemyType.Weapon)
        {
            var explosion = this.GetComponent<ExplosionController>();
            if (explosion != null)
            {
                explosion.Explode(this.transform.position);
            }


            Destroy(this.gameObject);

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
