using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LevelController
/// </summary>
public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Text of player level
    /// </summary>
    public Text Level;

    /// <summary>
    /// Slider of experience process
    /// </summary>
    public Slider Progress;

    /// <summary>
    /// Text of experience
    /// </summary>
    public Text Experience;
    
    /// <summary>
    /// The image object of slider.
    /// </summary>
    public Image ProgressFill;

    /// <summary>
    /// colors list that will using in the level process.
    /// </summary>
    public Color[] colors;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    private void Start()
    {
        LevelCalculator();
    }

    /// <summary>
    /// Levels the calculator.
    /// </summary>
    private void LevelCalculator()
    {
        // Thresholds add up per level: level 1 adds floor(1 + 300*2^(1/7)) = 332, giving
        // floor(332/4) = 83 exp; level 2 adds 367, total 699, giving 174 exp.
        var totalExp = 0;
        var exp = 0;
        int level;
        for (level = 1; level <= Constants.MAX_LVL; level++)
        {
            // The previous level's threshold becomes the bar's minimum, so the bar shows progress
            // within the current level only.
            Progress.minValue = exp;
            totalExp += Mathf.FloorToInt(level + 300 * Mathf.Pow(2, level / 7f));
            // totalExp / 4 is integer division, so the quarter is already truncated before
            // FloorToInt.
            exp = Mathf.FloorToInt(totalExp / 4);
            if (exp >= UserManager.instance.Experience)
            {
                if (Level != null)
                {
                    Level.text = "Level " + level.ToString ();
                }
                // Colors cycle by level; colors must hold at least one entry or the modulo divides
                // by zero.
                var colorIndex = level % colors.Length;
                if(Progress!=null)
                {
                    Progress.maxValue = exp;
                    Progress.value = UserManager.instance.Experience;
                    ProgressFill.color = colors[colorIndex];
                }
                break;
            }
        }
        // Restart the bar at the level minimum so Update animates it up to the player's
        // experience.
        Progress.value = Progress.minValue;
    }

    void Update()
    {
        // animate
        if(Progress.value <= UserManager.instance.Experience)
        {
            // Moves one point per frame up to the experience, so large gaps within a level take many
            // frames to fill.
            Progress.value = Mathf.Min(Progress.value + 1, UserManager.instance.Experience);
            Experience.text = string.Format("{0:#,##0}/{1:#,##0}", Progress.value, Progress.maxValue);
        }
    }

}
