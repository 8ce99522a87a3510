/*
 * Each frame, steers a missile toward a named alternate target if one exists in the scene,
 * otherwise toward a named primary target. It turns the missile about z and moves it in the XY
 * plane at a fixed speed. Spawning a missile also adds one flare, up to the cap of 99. The missile
 * removes itself once it is left of the main camera and its renderer fails the visibility check.
 */
using UnityEngine;

public class MissileController : MonoBehaviour 
{
	public float speed;
	public string PrimaryTargetName;
	public string AlternateTargetName;
	public AudioClip MissileSound;
	Transform targetObject;

	void Start () 
	{
		Globalizer.LoadFlare ();
		AudioSource.PlayClipAtPoint (MissileSound, transform.position);
	}

	void Update () 
	{
		// The target is looked up by name every frame, so a newly appearing alternate target takes
		// over at once.
		GameObject alternateGO = GameObject.Find (AlternateTargetName);
		if (alternateGO != null)
			targetObject = alternateGO.transform;
		else
		{
			GameObject primaryGO = GameObject.Find (PrimaryTargetName);
			// Without a flare or the airship there is nothing to steer toward.
			if (primaryGO == null)
				return;
			targetObject = primaryGO.transform;
		}

		// The vector points from the target toward the missile; for example, a target straight to
		// the left gives (1,0) and an angle of 0.
		Vector3 vectorToTarget = (transform.position - targetObject.position).normalized;
		float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		Vector2 current = new Vector2 (transform.position.x, transform.position.y);
		Vector2 target = new Vector2 (targetObject.position.x, targetObject.position.y);
		// MoveTowards never passes the target, and assigning a Vector2 here sets z to 0.
		transform.position = Vector2.MoveTowards(current, target, speed * Time.deltaTime);

        Renderer renderer = GetComponent<Renderer>();
        if (renderer == null)
        {
            renderer = GetComponentInChildren<Renderer>();
        }

        if (renderer != null)
        {
            // Destruction is considered only once the missile is left of the camera's x, so a
            // missile ahead of the camera but off screen is kept.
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
