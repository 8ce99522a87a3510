using System;
using UnityEngine;

[Serializable]
public class Friend
{
    public Friend() { }

    public string PlayerId { get; set; }
    public string DisplayName { get; set; }
    public bool IsOnline { get; set; }    
    public int Experience { get; set; }

    public int Level { get { return LevelCalculator(this.Experience); } }

    /// <summary>
    /// Walks levels from MIN_LVL - 1 upward with a running total. It returns the first level whose
    /// threshold total / 4 (integer division) is at least the experience. For i = 1 the total is
    /// 332 and the threshold is 83, so 0 to 83 experience is level 1. Experience beyond every
    /// threshold returns MAX_LVL.
    /// </summary>
    private int LevelCalculator(int userExp)
    {
        var total = 0;
        var result = 0;
        for (int i = Constants.MIN_LVL - 1; i <= Constants.MAX_LVL; i++)
        {
            total = total + Mathf.FloorToInt(i + 300 * Mathf.Pow(2, i / 7f));
            result = Mathf.FloorToInt(total / 4);
            if (result >= userExp) { return i; }

        }
        return Constants.MAX_LVL;
    }
}
