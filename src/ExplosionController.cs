/*
 * Plays an explosion sound at a point and spawns there a copy of every configured particle system,
 * each destroyed after its start lifetime.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
	public ParticleSystem[] effects;
	public AudioClip explosionSound;

	public void Explode(Vector3 position)
	{
		AudioSource.PlayClipAtPoint (explosionSound, position);

		foreach (var ps in effects) 
		{
			// Sets the sorting layer on the prefab's own renderer before copying, so each copy
			// inherits it.
			ps.GetComponent <Renderer> ().sortingLayerName = "Weapon";
			playEffect (ps, position);
		}
	}

	private bool playEffect (ParticleSystem prefab, Vector3 position)
	{
		var newChild = Instantiate (prefab, position, Quaternion.identity);
		Destroy (newChild.gameObject, newChild.startLifetime);
		return true;
	}
}
