/*
 * Asset holding one enemy type's settings: health, damage, attack range, move and turn speeds,
 * prefab and display name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DataEnemy", menuName = "Enemy", order = 1)]
public class EnemyScriptableObject : ScriptableObject
{
    public int health;
    public int maxHealth;

    public Count damage;
    public float distanceAttack;


    public float speedMove;
    public float speedRot;

    public GameObject prefab;

    public string name = "Name zombie";
}
