/*
 * Fades the screen to black before a battle, then creates the battle screen and hands this
 * object's settings to its scriptBattle. Start halts the overworld player, spawns the transition
 * animation, resets the UI and rolls randID. The first Update settles duplicates among objects
 * tagged battleTransition so only one goes on. Later frames raise the sprite's alpha in steps, and
 * after the set time the battle screen is spawned and configured. This object then destroys
 * itself. The scene needs objects tagged Player, Global and MainCamera.
 */
using UnityEngine;

public class scriptBattleTransition : MonoBehaviour
{
    /// <summary>
    /// -1 keeps the battle screen's own battleId; any other value overwrites it.
    /// </summary>
    public int battleId = -1;
    public GameObject transitionAnimation;
    public GameObject battleScreen;
    public int durationSeconds = 1;
    public bool canFlee = true;
    public string[] battleTextMisc;
    public string setFlagIfDefeated = "";
    /// <summary>
    /// It grows by durationSeconds per second and is compared with durationSeconds, so the ratio
    /// equals elapsed seconds. The fade therefore lasts about one second for any positive
    /// durationSeconds.
    /// </summary>
    private float durationPassed;
    public bool canTame = false;
    public bool isTutorial;
    public int tutID;
    public Sprite[] backdrop;
    public string[,] items;
    public GameObject instantiateOnDefeat;
    public GameObject destroyOnDefeat;
    public int randID = 0;
    /// <summary>
    /// Makes the duplicate check run on the first Update only.
    /// </summary>
    private bool checkedOnly;
    public Sprite tamerImage;
    public string tamerMsg;
    public bool aggro = false;
    public float hpRatio = 0;
    public bool warpToSafety = true;
    void Start()
    {
        GameObject playerobj = GameObject.FindGameObjectWithTag("Player");
        playerobj.GetComponent<scriptOWPlayer>().Halt();
        Instantiate(transitionAnimation, transform.position, Quaternion.identity);
        GameObject glob = GameObject.FindGameObjectWithTag("Global");
        glob.GetComponent<scriptUIHandler>().Reset();
        Debug.Log("starting up transition");
        // The integer overload of Random.Range returns 0 to 9; the roll only decides which
        // transition survives.
        randID = Mathf.FloorToInt(Random.Range(0, 10));
    }

    void Update()
    {
        if (!checkedOnly)
        {
            // Destroy is deferred to the end of the frame, so the rest of this Update still runs
            // for a losing transition.
            GameObject[] battlet = GameObject.FindGameObjectsWithTag("battleTransition");
            if (battlet.Length > 0)
            {
                for (int i = 0; i < battlet.Length; i++)
                {
                    // The list includes this object too, so it never compares lower than itself.
                    // Ties keep only the one with the lowest instance id.
                    if (battlet[i].GetComponent<scriptBattleTransition>().randID < randID || (battlet[i].GetComponent<scriptBattleTransition>().randID == randID && battlet[i] != gameObject && battlet[i].GetInstanceID() < gameObject.GetInstanceID()))
                    {
                        Destroy(this.gameObject);
                    }
                }
            }
            checkedOnly = true;
        }
        durationPassed += (durationSeconds * Time.deltaTime);
        // Worked example with durationSeconds 2: after 0.6 s durationPassed is 1.2, the ratio is
        // 0.6 and alpha is 0.5. From 0.9 on, the last check overrides 0.75 with 1. A ratio exactly
        // at 0.25, 0.5 or 0.75 matches no range and gives 0 for that frame.
        float trans=0;
        if (durationPassed / durationSeconds > 0.25 && durationPassed / durationSeconds < 0.5) { trans = 0.25f; }
        if (durationPassed / durationSeconds > 0.5 && durationPassed / durationSeconds < 0.75) { trans = 0.5f; }
        if (durationPassed / durationSeconds > 0.75 && durationPassed / durationSeconds < 1.0) { trans = 0.75f; }
        if (durationPassed / durationSeconds > 0.9) { trans = 1; }
        GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1 * trans);
        if (durationPassed > durationSeconds)
        {
            GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
            // Spawns 2 units left of and 1 unit above the camera; a Vector2 position gives z 0.
            GameObject bat=(GameObject) Instantiate(battleScreen, new Vector2(cam.transform.position.x-2, cam.transform.position.y+1), Quaternion.identity);
            bat.GetComponent<scriptBattle>().instantiateOnDefeat = instantiateOnDefeat;
            bat.GetComponent<scriptBattle>().destroyOnBeat = destroyOnDefeat;
            bat.GetComponent<scriptBattle>().tameable = canTame;
            bat.GetComponent<scriptBattle>().warpToSafety = warpToSafety;
            bat.GetComponent<scriptBattle>().canFlee = canFlee;
            // hpRatio is only copied when aggro is set.
            if (aggro) { bat.GetComponent<scriptBattle>().aggro = true; bat.GetComponent<scriptBattle>().aggroRatio = hpRatio; }
            if (items != null) { bat.GetComponent<scriptBattle>().enemyItemList = items; }
            // The backdrop goes to the player's battleBG, not to the battle, and only when there
            // is more than one sprite.
            if (backdrop != null && backdrop.Length > 1) {
                GameObject.FindGameObjectWithTag("Player").GetComponent<scriptOWPlayer>().battleBG = backdrop;
            }
            if (tamerImage != null)
            {
                bat.GetComponent<scriptBattle>().tamerImage = tamerImage;
                bat.GetComponent<scriptBattle>().tamerMsg = tamerMsg;
            }
            if (battleId != -1) {
                bat.GetComponent<scriptBattle>().battleId = battleId;
            }
            // battleTextMisc must not be null, since Length is read without a check.
            if (battleTextMisc.Length > 0) { bat.GetComponent<scriptBattle>().battleTextMisc = battleTextMisc; }
            // A null or empty flag leaves the battle's own SetFlagIfDefeat untouched.
            if (setFlagIfDefeated != string.Empty && setFlagIfDefeated != null) {
                bat.GetComponent<scriptBattle>().SetFlagIfDefeat = setFlagIfDefeated;
            }
            if(isTutorial){
                bat.GetComponent<scriptBattle>().isTutorial = isTutorial;
                bat.GetComponent<scriptBattle>().tutID = tutID;
            }
            // Removing the transition here makes the battle screen spawn once.
            Destroy(this.gameObject);
        }
    }
}
