using UnityEngine;

public class scriptParticleSortingLayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Needs a sorting layer named "Foreground" and puts the particles on it, so layer order
        // decides whether sprites cover them.
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Foreground";
    }
}
