/*
 * Gives each enemy object an Enemy record at Start and files it into the current match's Skipped
 * or Destroyed list when the object goes away. While unpaused, an enemy that is left of the camera
 * and no longer visible counts as skipped and is destroyed. Unless LifeDeduct is off, it also
 * costs a life, and Life falling below zero loads GameOver. Hitted and SpellRelease record a
 * destruction, and SpellRelease also spawns the Spell prefab at the enemy's position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyController : MonoBehaviour {
	
    public GameObject Spell;
	public EnemyType enemyType;
	public bool LoadBomb;

	public int Point = 1;
	public bool LifeDeduct = true;

	private Enemy enemy;
    
	// Use this for initialization
	void Start () {

		if (LoadBomb) { Globalizer.loadBomb();}
		var skill = string.Empty;
		// The spell is recorded by its prefab name, or empty when there is no prefab, which makes
		// HasSpell false.
		if (Spell != null) { skill = this.Spell.name; }
		enemy = new Enemy(enemyType, this.name, Point, skill);
    }

    // Update is called once per frame
    void Update()
    {
        if (!Globalizer.IsPause)
        {
            var renderer = GetComponent<Renderer>();
            // The fallback covers enemies whose visible renderer sits on a child object.
            if (renderer == null) { renderer = GetComponentInChildren<Renderer>(); }

            if (renderer != null)
            {
                // Only enemies behind the camera's x position are checked, so one still off screen
                // to the right is kept.
                if (this.transform.position.x < Camera.main.transform.position.x)
                {
                    if (renderer.IsVisibleFrom(Camera.main) == false)
                    {
                        if (enemy != null) { Globalizer.CurrentMatch.Skipped.Add(enemy); }
                        Destroy(this.gameObject);
						if (LifeDeduct) { Globalizer.Life--; }
                        // A Life of zero still allows play; GameOver loads only once Life drops
                        // below zero, for example from 0 to -1.
                        if (Globalizer.Life < 0) { SceneManager.LoadScene("GameOver"); }
                    }
                }
            }
        }
    }

	public void Hitted()
	{
		if (enemy != null) { Globalizer.CurrentMatch.Destroyed.Add(enemy); }
		Destroy(this.gameObject);
	}
	
    public void SpellRelease()
    {
        if (this.Spell != null)
        {
            var spellPrefab = GameObject.Instantiate(this.Spell);
            spellPrefab.transform.position = this.transform.position;
        }
		Globalizer.CurrentMatch.Destroyed.Add(enemy);
        Destroy(this.gameObject);
    }
}
