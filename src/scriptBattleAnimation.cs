/*
 * Plays the visuals and sound for one battle move, chosen by a string id. PlayAnimation first
 * decides which of the two sprites receives the move and which one makes it. It then, depending on
 * the id, spawns an effect prefab from effects, plays a clip on a sprite's Animation, and/or plays
 * a clip from soundFX. targetSprite and moveSprite are shared state: PlayAnimation or ShowContract
 * must set them before ShowGraphic reads them. Start places the object at its parent and takes its
 * volume from the jukebox on the Global object.
 */
using UnityEngine;

public class scriptBattleAnimation : MonoBehaviour
{
    public GameObject enemySprite;
    public GameObject playerSprite;
    public GameObject[] effects;
    public AnimationClip[] enemyAnimations;
    public AnimationClip[] playerAnimations;
    private GameObject targetSprite;
    private GameObject moveSprite;
    public AudioClip[] soundFX;

    void Start()
    {
        // Start needs a parent transform and an object tagged Global that carries scriptJukebox.
        transform.position = transform.parent.position;
        GameObject glob = GameObject.FindGameObjectWithTag("Global");
        GetComponent<AudioSource>().volume = glob.GetComponent<scriptJukebox>().GetAudioLimit();
    }

    void Update()
    {
    }

    public void ShowContract()
    {
        // The enemy is the target and the player is the mover, so effect 31 (flip false) spawns at
        // the enemy's position.
        targetSprite = enemySprite;
        moveSprite = playerSprite;
        ShowGraphic(31, false);
    }

    private void PlaySound(int index)
    {
        // Every sound goes through this one AudioSource, so a new clip replaces and cuts off any
        // clip still playing; index must be valid in soundFX.
        AudioSource source = GetComponent<AudioSource>();
        source.clip = soundFX[index];
        source.Play();
    }

    public void PlayAnimation(string target, string id)
    {
        // Any target other than "enemy" or "player" keeps the sprite pair from the previous call,
        // so an earlier call must already have set it.
        if (target == "enemy")
        {
            targetSprite = enemySprite;
            moveSprite = playerSprite;
        }
        if (target == "player")
        {
            targetSprite = playerSprite;
            moveSprite = enemySprite;
        }
        // For numeric ids, int.Parse turns the id into the effects index, e.g. "018" gives
        // effects[18]. Some groups also use the same index for the sound ("025" plays
        // soundFX[25]), and others use fixed clips 0, 1 or 30.
        switch (id)
        {
            case "weakness":
                // Only this case animates the target instead of the mover.
                targetSprite.GetComponent<Animation>().Play(id);
                PlaySound(0);
                break;
            case "000":
                ShowGraphic(int.Parse(id), false);
                moveSprite.GetComponent<Animation>().Play(id);
                PlaySound(0);
                break;
            case "001":
                ShowGraphic(int.Parse(id), false);
                moveSprite.GetComponent<Animation>().Play(id);
                break;
            case "002":
                ShowGraphic(int.Parse(id), false);
                // "002" reuses the mover's "000" clip.
                moveSprite.GetComponent<Animation>().Play("000");
                PlaySound(0);
                break;
            case "003":
            case "014":
                ShowGraphic(int.Parse(id), false);
                PlaySound(0);
                break;
            case "I00":
                // "I00" is never parsed as a number; it only animates the mover and plays no
                // sound.
                moveSprite.GetComponent<Animation>().Play(id);
                break;
            case "006":
                // flip true spawns the effect on the mover instead of the target.
                ShowGraphic(int.Parse(id), true);
                PlaySound(0);
                break;
            case "016":
            case "019":
            case "020":
            case "022":
            case "025":
            case "026":
            case "028":
            case "029":
                ShowGraphic(int.Parse(id), true);
                PlaySound(int.Parse(id));
                break;
            case "017":
                PlaySound(1);
                break;
            case "018":
            case "021":
            case "023":
            case "024":
            case "027":
            case "030":
                ShowGraphic(int.Parse(id), false);
                PlaySound(int.Parse(id));
                break;
            case "031":
            case "032":
                PlaySound(30);
                break;
            case "033":
            case "034":
            case "036":
                ShowGraphic(int.Parse(id), false);
                PlaySound(30);
                break;
            case "035":
                ShowGraphic(int.Parse(id), false);
                moveSprite.GetComponent<Animation>().Play("001");
                PlaySound(30);
                break;
            case "037":
            case "038":
                ShowGraphic(int.Parse(id), true);
                PlaySound(30);
                break;
            case "077":
                // The effect spawns 3 units lower in z than the target and is turned -90 degrees
                // about x.
                ShowGraphic(int.Parse(id), false, new Vector3(0f, 0f, -3f), new Vector3(-90f, 0f, 0f));
                PlaySound(30);
                break;
            case "081":
                ShowGraphic(int.Parse(id), false, new Vector3(5f, 0f, -3f), new Vector3(0f, 0f, 0f));
                PlaySound(30);
                break;
            // "004" and every id not listed, including unknown text, only play soundFX[0].
            case "004":
            default:
                PlaySound(0);
                break;
        }
    }

    private void ShowGraphic(int id, bool flip)
    {
        Debug.Log("Drawing attack gfx for " + id.ToString());
        // flip picks the spawn point: true is the mover's position, false is the target's.
        Vector3 pos = flip ? moveSprite.transform.position : targetSprite.transform.position;
        Instantiate(effects[id], pos, Quaternion.identity);
    }

    private void ShowGraphic(int id, bool flip, Vector3 cusPos, Vector3 cusRot)
    {
        Debug.Log("Drawing attack gfx for " + id.ToString());
        Vector3 pos = flip ? moveSprite.transform.position : targetSprite.transform.position;
        // cusPos is a world-space offset. Rotate starts from the identity rotation, so cusRot
        // becomes the effect's final Euler rotation.
        GameObject effect = Instantiate(effects[id], pos + cusPos, Quaternion.identity);
        effect.transform.Rotate(cusRot);
    }
}
