/*
 * Scrolls the first tile's texture offset over time by horizontalSpeed and verticalSpeed, and
 * applies the sorting order and layer to it every frame.
 */
using UnityEngine;

public class scriptFluidBG : MonoBehaviour
{
    float count;
    public GameObject[] tiles;
    public float horizontalSpeed;
    public float verticalSpeed;

    public int sortingOrder;
    public string sortingName;

    // Use this for initialization
    void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	    
	    // count is reset once it passes 100 seconds, so the offset jumps back to zero at that
	    // point.
	    if (count>100)
	    {
	        count = 0f;
	    }
	    count += 1f * Time.deltaTime;
	    tiles[0].GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(-1f*(horizontalSpeed * count), -1f*(verticalSpeed *count)));

        tiles[0].GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
        tiles[0].GetComponent<MeshRenderer>().sortingLayerName = sortingName;
	}
}
