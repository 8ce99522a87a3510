/*
 * Serializable record of one enemy for match statistics: its type, name, points and an optional
 * spell name. HasSpell is true only when Spell is neither null nor empty.
 */
using System;

[Serializable]
public class Enemy
{
    public Enemy(EnemyType type, string name, int point, string spell)
    {
        Type = type;
        Name = name;
        Point = point;
        Spell = spell;
    }

    public EnemyType Type { get; set; }
    public string Name { get; set; }
    public int Point { get; set; }
    public string Spell { get; set; }
    public bool HasSpell { get { return !String.IsNullOrEmpty(this.Spell); } }
}
