/*
 * Stores a layer name and a live flag behind get and set methods; SetLive also enables or disables
 * the SpriteRenderer, so setting the flag through it keeps visibility matching.
 */
using UnityEngine;

public class scriptWaterLayer : MonoBehaviour
{
    public string layer;
    public bool live;

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    public string GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(string l)
    {
        this.layer = l;
    }

    public bool IsLive()
    {
        return this.live;
    }

    public void SetLive(bool t)
    {
        this.live = t;
        GetComponent<SpriteRenderer>().enabled = t;
    }
}
