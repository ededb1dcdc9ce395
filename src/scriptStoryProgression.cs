using UnityEngine;
using System.Security.Cryptography;

public class scriptStoryProgression : MonoBehaviour
{
    //Attributes
    public int destroyedRocks;

    //Methods
    // Update is called once per frame
    void Update()
    {
        
    }
}
