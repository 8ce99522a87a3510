using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Moves this object each frame, and when isLoop is set, recycles child renderers in a loop to form
/// an endless strip.
/// </summary>
public class ScrollController : MonoBehaviour
{
	public Vector2 speed = new Vector2 (10.0f, 10.0f);
	public Vector2 direction = new Vector2 (-1, 0);
	public bool isLinkedToCamera = false;
	public bool isLoop = false;

	List<Transform> childrens;

	void Start ()
	{
		if (isLoop) {
            // Only children that have a Renderer take part in the loop; they are sorted by x so
            // the first one is the leftmost.
            childrens = new List<Transform>();

            for(int i=0;i<transform.childCount;i++)
            {
                var child = transform.GetChild(i);
                if(child.GetComponent<Renderer>() != null)
                {
                    childrens.Add(child);
                }
            }


            // Sort children based on x
            childrens = childrens.OrderBy(x => x.position.x).ToList();
        }
	}

	void Update ()
	{
		// Movement stops completely while the game is paused.
		if (!Globalizer.IsPause) {
			var movement = new Vector3 (
                        speed.x * direction.x,
                        speed.y * direction.y,
                        0);

			// Scales by frame time, so the speed is in units per second.
			movement *= Time.deltaTime;
			transform.Translate (movement);

			if (isLinkedToCamera) {
				// Moves the camera by the same amount to keep the view locked to this layer.
				Camera.main.transform.Translate (movement);
			}

			if (isLoop) {
				if (childrens != null) {
					// Get the first child
					var first = childrens.FirstOrDefault ();

					if (first != null) {
						// Check if the child is behind the camera and out of its bounds
						if (first.position.x < Camera.main.transform.position.x
						    && !first.GetComponent<Renderer> ().IsVisibleFrom (Camera.main)) {
							// Get the last child			
							var last = childrens.LastOrDefault ();
							// The loop assumes scrolling toward negative x; the leftmost child
							// goes to the far right end.
							var lastPos = last.transform.position;
							var lastSize = (last.GetComponent<Renderer> ().bounds.max - last.GetComponent<Renderer> ().bounds.min);

                            // Set the position of the recyled one to be AFTER
                            // the last one, shifted by its width
                            first.position = new Vector3(lastPos.x + lastSize.x,
                                first.position.y,
                                first.position.z);

					        // Set the recycled child to the last position
					        // of the childrens array
					        childrens.Remove (first);
							// Keeps the list ordered by x, so the next leftmost child is checked
							// next.
							childrens.Add (first);
						}
					}
				}
			}
		}
	}
}
