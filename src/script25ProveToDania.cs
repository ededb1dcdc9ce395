/*
 * Each frame the player touches this NPC, scans every party monster. If any of their gene strings
 * is longer than 3 characters, it switches the NPC's dialogue key and sets flagDaniaImpressed.
 */
using UnityEngine;

public class script25ProveToDania : classCutscene {
    public script25ProveToDania() { }

    public override void CustomUpdate() {
        if(GetComponent<scriptNPCClass>().playerTouch) {
            int[] monsters = global.GetComponent<scriptMonsters>().party;
            for(int i = 0; i< monsters.Length; i++) {
                string gene = global.GetComponent<scriptMonsters>().InstanceToGene(monsters[i]);
                if(gene.Length > 3) {
                    GetComponent<scriptNPCClass>().SetDialogue("?000172");
                    global.GetComponent<scriptEventBools>().SetValue("flagDaniaImpressed", true);
                }
            }
        }
    }
}
