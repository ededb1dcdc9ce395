/*
 * Once its event is triggered, checks each frame whether the gridag object is destroyed, then sets
 * a global flag and removes itself.
 */
using UnityEngine;

public class scriptMonsterGridag : MonoBehaviour
{
    public GameObject gridag;

    void Update()
    {
        if (GetComponent<scriptEvent>().isTriggered())
        {
            if (gridag == null)
            {
                GameObject.FindGameObjectWithTag("Global").GetComponent<scriptEventBools>().SetValue("flagOldManGridag", true);
                Destroy(gameObject);
            }
        }
    }
}
