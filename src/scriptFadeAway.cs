/*
 * Counts fadeDelay down, then lowers opacity by one unit per second: the sprite colour's alpha
 * normally, or the material's _Transparent value for the player.
 */
using UnityEngine;

public class scriptFadeAway : MonoBehaviour
{
    public float fadeDelay;
    float curVal = 5;
    public bool destroyOnFade;
    public bool isPlayer;
    // Update is called once per frame
    void Update()
    {
        fadeDelay -= Time.deltaTime;
        if(fadeDelay < 0)
        {
            if(!isPlayer)
            {
                Color color = GetComponent<SpriteRenderer>().color;
                color.a -= Time.deltaTime;
                curVal = color.a;
                GetComponent<SpriteRenderer>().color = color;
            }else
            {
                var newVal = GetComponent<Renderer>().material.GetFloat("_Transparent");
                GetComponent<Renderer>().material.SetFloat("_Transparent", newVal - Time.deltaTime);
            }
            
        }
        if(destroyOnFade){
            // curVal only follows alpha in the non-player branch. With isPlayer set it stays at 5,
            // so the object is not destroyed.
            if(curVal < 0){
                Object.Destroy(gameObject);
            }
        }
    }
}
