using UnityEngine;

/// <summary>
/// A small island dungeon that scriptToArea places away from the map. Its layout is the
/// prefab's; it holds two transitions, one at its top end and one at its bottom end. The player
/// arrives at one end: that end leads back to where the player came from, the other on to the
/// far side, and either removes the island once the player is through.
/// </summary>
public class scriptAutoDungeon : MonoBehaviour
{
    public scriptToArea topExit;
    public scriptToArea bottomExit;
    public GameObject randomEncounter;
    // Where the encounters stand, from the island's position.
    public Vector3[] encounterSpots;

    /// <summary>
    /// Puts an encounter of the given monster on each spot, at the lead monster's level, set up
    /// as an encounter area sets up its colossus.
    /// </summary>
    public void FillEncounters(int monsterId)
    {
        GameObject global = GameObject.FindGameObjectWithTag("Global");
        int lvl = global.GetComponent<scriptMonsters>().InstanceToLvl(global.GetComponent<scriptMonsters>().GetPartyMonsters()[0]);
        for (int i = 0; i < encounterSpots.Length; i++)
        {
            GameObject enc = Instantiate(randomEncounter, transform.position + encounterSpots[i], Quaternion.identity, transform);
            enc.GetComponent<scriptRandomEncounter>().independent = true;
            enc.GetComponent<scriptRandomEncounter>().mapBound = false;
            enc.GetComponent<scriptRandomEncounter>().ManualGenerate(monsterId, lvl, string.Empty);
            enc.GetComponent<scriptRandomEncounter>().SetBlitz(false, false);
            enc.GetComponent<scriptRandomEncounter>().chaser = false;
            enc.GetComponent<scriptRandomEncounter>().cannotChase = true;
        }
    }

    /// <summary>
    /// The player enters at the top end when fromTop, else at the bottom end, one cell inside.
    /// </summary>
    public void SetIsland(Vector3 start, Vector3 end, bool fromTop)
    {
        scriptToArea entry = bottomExit;
        scriptToArea far = topExit;
        Vector3 inside = Vector3.up;
        if (fromTop)
        {
            entry = topExit;
            far = bottomExit;
            inside = Vector3.down;
        }
        entry.destination = start;
        far.destination = end;
        entry.destroyOnTransition = gameObject.name;
        far.destroyOnTransition = gameObject.name;
        // Made here, after the layer handler's pass, so both are live.
        entry.SetLive(true);
        far.SetLive(true);

        // Off the world map, unbound by it; the world loader stays on, as the ends' transitions find
        // it to set up the follow monster. Only the island's own encounters appear here.
        scriptOWPlayer player = GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>();
        player.JumpTo(entry.transform.position + inside);
        player.mapBound = false;
        player.canEncounter = false;
    }
}
