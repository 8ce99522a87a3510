/*
 * Enemy categories that decide which projectile type can hit an enemy.
 */
using System;

[Serializable]
public enum EnemyType
{
    Ground,
    Air,
    Attack,
    Weapon
}
