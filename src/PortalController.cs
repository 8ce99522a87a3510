/*
 * Spawns a random prefab at the portal's x and a random height each time a countdown expires. The
 * delay starts at CoolDown.y and drops by decreaseRate after each spawn while above CoolDown.x.
 * With the defaults it runs 5, 4.9, 4.8 and so on, down to about 2. Nothing counts down while
 * paused.
 */
using UnityEngine;

public class PortalController : MonoBehaviour 
{
	public GameObject[] Prefabs;
	public GameObject[] SpellUnits;
	private float _coolDown;
	private float _waitingTime;

	public Vector2 CoolDown = new Vector2 (2, 5);
	public float decreaseRate = 0.1f;
	public float MaxY = 1;
	public int MaxSpellCount = 0;

	void Start () 
	{
		_coolDown = CoolDown.y;
		_waitingTime = _coolDown;
	}

	void Update () 
	{
		if (!Globalizer.IsPause) 
		{
			_waitingTime -= Time.deltaTime;
			if (CanGenerate) 
			{
				// A spell unit replaces the normal spawn and uses up one of MaxSpellCount.
				if (SpellGenerate) 
				{
					Generate (SpellUnits);
					MaxSpellCount--;
				} 
				else 
				{
					Generate (Prefabs);
				}
			}	
		}			
	}

	void Generate(GameObject[] objects)
	{
		int index = Random.Range (0, objects.Length);
		GameObject obj = Instantiate (objects [index]);

		float x = transform.position.x;
		// The height lies between the portal's own y and MaxY.
		float y = Random.Range (transform.position.y, MaxY);
		float z = 0;

		obj.transform.position = new Vector3 (x, y, z);

		_waitingTime = _coolDown;
		if(_coolDown > CoolDown.x)
			_coolDown -= decreaseRate;
	}

	bool SpellGenerate
	{
		get 
		{
			if (SpellUnits.Length > 0 && MaxSpellCount > 0) 
			{
				// The chance is 1 in 100/MaxSpellCount with integer division: a count of 4 gives 1
				// in 25, and a count of 1 gives 1 in 100. Above 100, max is 0 and Range(1,1)
				// returns 1, so a spell always spawns.
				int max = 100 / MaxSpellCount;
				int spell = Random.Range (1, max + 1);
				if (spell == 1)
					return true;	
			}
			return false;
		}
	}

	bool CanGenerate
	{
		get 
		{
			return _waitingTime <= 0;
		}
	}
}
