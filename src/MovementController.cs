/*
 * Moves an object each unpaused frame by speed times direction per second. Optionally, it destroys
 * the object once it has passed left of the main camera and is no longer visible.
 */
using UnityEngine;

public class MovementController : MonoBehaviour 
{
	public Vector2 speed = new Vector2 (1, 1);
	public Vector2 direction = new Vector2 (-1, 0);
    public bool autoDestroy;

	void Update ()
	{
		if (!Globalizer.IsPause) 
		{
			Vector3 movement = new Vector3 
			(
				speed.x * direction.x,
				speed.y * direction.y,
				0
			);

			// With the defaults, speed (1,1) and direction (-1,0), this is one unit per second
			// toward negative x, along the object's local axes, since Translate uses Space.Self.
			movement *= Time.deltaTime;
			transform.Translate (movement);

            if (autoDestroy)
            {
                // Falls back to a child renderer; with no renderer at all, the object is never
                // auto-destroyed.
                Renderer renderer = GetComponent<Renderer>();
                if (renderer == null)
                {
                    renderer = GetComponentInChildren<Renderer>();
                }

                if (renderer != null)
                {
                    if (transform.position.x < Camera.main.transform.position.x)
                    {
                        if (!renderer.IsVisibleFrom(Camera.main))
                        {
                            Destroy(this.gameObject);
                        }
                    }
                }
            }
		}
	}
}
