using UnityEngine;

/// <summary>
/// A monster egg placed in the world: the monster inside (id, variant letter, palette) and the
/// monster that guards it. scriptOWSpawnController fills it.
/// </summary>
public class scriptItem : MonoBehaviour
{
    public int monsterEggId;
    public string monsterEggVar;
    public string monsterEggPal;
    public int protectorMonsterId;
    public int protectorMonsterLvl;
}
