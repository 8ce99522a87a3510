/*
 * Drives the in-level HUD. Each frame it copies Globalizer's life, bomb, flare and point values
 * into the texts and the goal slider, and it loads LevelUp once the points pass the current
 * scene's goal. Start sets the slider range from the previous scene's goal to the current one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainController : MonoBehaviour {
    public Text PointDisplay;
	public Text LeftCount;
	public Text BombCount;
    public Text FlareCount;
	public Slider GoalSlider;

	/// <summary>
	/// Not read by any script.
	/// </summary>
	public int MaxLeft = 10;
	// Use this for initialization
	Color defaultColor_LeftCount;
	void Start () {	        
		defaultColor_LeftCount = LeftCount.color;

	    int min;
		if (Globalizer.Scene > 0) {
			// With Scenes holding {100, 300} and Scene at 1, the slider runs from 100 to 300; at
			// scene 0 it starts from 0.
			min = Globalizer.Scenes [Globalizer.Scene - 1];
		} else {
			min = 0;
		}

		int max = Globalizer.Scenes [Globalizer.Scene];

		GoalSlider.minValue = min;
		GoalSlider.maxValue = max;
	}
	
	// Update is called once per frame
	void Update () {
		// The animator runs only at three lives or fewer; above that, the text colour captured in
		// Start is put back.
		LeftCount.GetComponent<Animator> ().enabled = (Globalizer.Life <= 3);
	    if (Globalizer.Life > 3)
	    {
	        LeftCount.color = defaultColor_LeftCount;
        }

        if (BombCount != null)
		    BombCount.text = Globalizer.BombCount.ToString();
        if (FlareCount != null)
            FlareCount.text = Globalizer.FlareCount.ToString();
        if (PointDisplay != null)
			PointDisplay.text = string.Format("{0:#,##0}", Globalizer.Point);
		if (LeftCount != null)
			LeftCount.text = string.Format("{0:0}", Globalizer.Life);
		if (GoalSlider != null)
			GoalSlider.value = Globalizer.Point;

		// Scene 0 and scenes from MAX_SCENE upward never trigger a level-up, and the points must
		// be strictly above the goal.
		if (Globalizer.Scene > 0 && Globalizer.Scene < Constants.MAX_SCENE) {
			var goal = Globalizer.Scenes [Globalizer.Scene];
	        if (goal < Globalizer.Point) {
                SceneManager.LoadScene("LevelUp");
	        }
        }
	}
}
