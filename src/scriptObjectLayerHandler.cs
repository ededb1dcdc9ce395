/*
 * Controls which tagged event objects in the scene are live for the current map layer and asks
 * them to re-check their event flags. SetLayer and Refresh walk a fixed list of tags and pass each
 * one to Hide, which switches each object's classObject or scriptEvent component live or not by
 * comparing its layer. ReloadEvents passes tags to Reload, which only re-checks flags and leaves
 * live state alone. Refresh reads the layer from the WorldLoader object, while SetLayer takes it
 * as an argument and also switches the day-night cycle.
 */
using UnityEngine;

public class scriptObjectLayerHandler : MonoBehaviour {
    
    //Called when the game wants to check active event objects
    public void ReloadEvents()
    {
        Reload("Transition");
        Reload("NPC");
        Reload("SetLayer");
        Reload("Door");
        Reload("Event");
        Reload("Object");
        Reload("MusicPlay");
        Reload("EncounterArea");
        Reload("PushBack");
        Reload("OverworldJump");
		Reload("InfoObject");

        // Needs an object tagged FollowMonster1 carrying scriptFollowMonster in the scene; the
        // follower re-checks its flags after all the tagged objects have.
        GameObject.FindGameObjectWithTag("FollowMonster1").GetComponent<scriptFollowMonster>().CheckEventBools();
    }

    //Called when the game wants to hide / show objects that are on the current layer
    public void Refresh()
    {
        // The layer comes from the WorldLoader object, so that object must already hold the layer
        // being shown when Refresh is called.
        int currentLayer = GameObject.FindGameObjectWithTag("WorldLoader").GetComponent<scriptWorldLoader>().layer;

        Hide("Transition", currentLayer);
        Hide("NPC", currentLayer);
        Hide("SetLayer", currentLayer);
        Hide("Door", currentLayer);
        Hide("Event", currentLayer);
        Hide("Object", currentLayer);
        Hide("MusicPlay", currentLayer);
        Hide("EncounterArea", currentLayer);
        Hide("ElectricSurf",currentLayer);
        Hide("ItemSlot",currentLayer);
        Hide("PushBack", currentLayer);
        Hide("OverworldJump", currentLayer);
        Hide("Punkin", currentLayer);
		Hide("InfoObject", currentLayer);
    }

    //Called when the game wants to hide unused objects in a new level
    public void SetLayer(int l)
    {
        // Only layer 0 turns the day-night cycle on; every other layer turns it off.
        if (l == 0)
        {
            gameObject.GetComponent<scriptDayNightCycle>().Toggle(true);
        }
        else
        {
            gameObject.GetComponent<scriptDayNightCycle>().Toggle(false);
        }

        Hide("Transition", l);
        Hide("NPC", l);
        Hide("SetLayer", l);
        Hide("Door", l);
        Hide("Event", l);
        Hide("Object", l);
        Hide("MusicPlay", l);
        Hide("EncounterArea", l);
        Hide("ElectricSurf", l);
        Hide("ItemSlot", l);
        Hide("PushBack", l);
        Hide("OverworldJump", l);
        Hide("Punkin", l);
    }

    private void Hide(string tag, int layer)
    {
        GameObject[] data = GameObject.FindGameObjectsWithTag(tag);

        if (data.Length > 0)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].GetComponent<classObject>())
                {
                    // A layer of -99 makes an object live on every layer, e.g. an object at -99
                    // stays live whether the layer is 0 or 3.
                    if (data[i].GetComponent<classObject>().GetLayer() == layer || data[i].GetComponent<classObject>().GetLayer() == -99)
                    {
                        data[i].GetComponent<classObject>().SetLive(true);
                        // Flags are re-checked only for objects that become live; hidden ones are
                        // switched off without a check.
                        data[i].GetComponent<classObject>().CheckEventBools();
                    }
                    else
                    {
                        data[i].GetComponent<classObject>().SetLive(false);
                    }
                }

                // An object carrying both classObject and scriptEvent gets both checks, each
                // against its own component's layer.
                if (data[i].GetComponent<scriptEvent>())
                {
                    if (data[i].GetComponent<scriptEvent>().GetLayer() == layer || data[i].GetComponent<scriptEvent>().GetLayer() == -99)
                    {
                        data[i].GetComponent<scriptEvent>().SetLive(true);
                        data[i].GetComponent<scriptEvent>().CheckEventBools();
                    }
                    else
                    {
                        data[i].GetComponent<scriptEvent>().SetLive(false);
                    }
                }
            }
        }
    }

    private void Reload(string tag)
    {
        GameObject[] data = GameObject.FindGameObjectsWithTag(tag);

        if (data.Length > 0)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].GetComponent<classObject>())
                {
                    // Unlike Hide, Reload never changes live state, so objects on other layers
                    // also re-check their flags.
                    data[i].GetComponent<classObject>().CheckEventBools();
                }

                if (data[i].GetComponent<scriptEvent>())
                {
                    data[i].GetComponent<scriptEvent>().CheckEventBools();
                }
            }
        }
    }
}
