using UnityEngine;

/// <summary>
/// Plays the music and the sound effects through the AudioSource on Global. It keeps the track
/// playing, the one before it and the last ambient track, the mute and the volume limit that the
/// settings menu and the save file store. Each clip is named after its track.
/// </summary>
public class scriptJukebox : MonoBehaviour
{
    public float audioLimit = 1f;

    private AudioSource source;
    private string track = string.Empty;
    private string previousTrack = string.Empty;
    private string lastAmbient = string.Empty;
    private float dimTimer;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void Update()
    {
        dimTimer -= Time.deltaTime;
        // While dimmed the music plays at a quarter of the limit.
        if (dimTimer > 0)
        {
            source.volume = audioLimit * 0.25f;
        }
        else
        {
            source.volume = audioLimit;
        }
    }

    /// <summary>
    /// Playing the track that already plays does not restart it. A track started while a battle
    /// or its transition is on, or a jingle (an "sfx" name), is not ambient, so PlayLastAmbient
    /// goes back to the area's music after the battle.
    /// </summary>
    public void Play(string t)
    {
        if (t == track)
        {
            return;
        }
        previousTrack = track;
        track = t;
        bool jingle = t.StartsWith("sfx");
        if (!jingle && GameObject.FindGameObjectWithTag("BattleScreen") == null && GameObject.FindGameObjectWithTag("battleTransition") == null)
        {
            lastAmbient = t;
        }
        source.clip = Clip(t);
        source.loop = !jingle;
        source.Play();
    }

    public void PlaySFX(string n)
    {
        source.PlayOneShot(Clip(n), audioLimit);
    }

    public void PlayLastAmbient()
    {
        Play(lastAmbient);
    }

    public void PlayPreviousSong()
    {
        Play(previousTrack);
    }

    public string GetTrack()
    {
        return track;
    }

    public void Mute(bool t)
    {
        source.mute = t;
    }

    /// <summary>
    /// Lowers the music for the given seconds, e.g. while a monster's cry plays.
    /// </summary>
    public void Dim(float seconds)
    {
        dimTimer = seconds;
    }

    public float GetAudioLimit()
    {
        return audioLimit;
    }

    /// <summary>
    /// Kept between 0 and 1, so the settings menu may step past either end.
    /// </summary>
    public void SetAudioLimit(float v)
    {
        audioLimit = Mathf.Clamp01(v);
    }

    /// <summary>
    /// Plays the music of the encounter area whose safe spot this is; elsewhere the music goes on.
    /// </summary>
    public void SafepointToPlayTrack(Vector3 point)
    {
        GameObject[] areas = GameObject.FindGameObjectsWithTag("EncounterArea");
        for (int i = 0; i < areas.Length; i++)
        {
            if (areas[i].GetComponent<scriptEncounterArea>() != null && areas[i].GetComponent<scriptEncounterArea>().safeSpot == point)
            {
                areas[i].GetComponent<scriptEncounterArea>().PlayMusic();
                return;
            }
        }
    }

    // There is no sound data: a clip is a blank one named after its track.
    private AudioClip Clip(string n)
    {
        AudioClip c = new AudioClip();
        c.name = n;
        return c;
    }
}
