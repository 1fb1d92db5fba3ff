/*
 * Holds one shared set of audio sources and clips that other scripts reach through the static
 * instance. Sound effects play as overlapping one-shots on the effects source.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    [Header("Источники (AudioSource)")]
    public AudioSource sfxSource;    
    public AudioSource musicSource;  

    [Header("Звуки интерфейса (SFX)")]
    public AudioClip uiClick;
    public AudioClip workTaskClick;
    public AudioClip buySound;
    public AudioClip errorSound;
    public AudioClip chartTickUp;
    public AudioClip chartTickDown;

    [Header("Звуки Казино")]
    public AudioClip spinTick;
    public AudioClip winSound;
    public AudioClip jackpotSound;
    public AudioClip chartTick;

    void Awake()
    {
        // The first copy to wake becomes the shared instance, and any later copy destroys its
        // whole game object, so callers reach the first one.
        if (instance == null) instance = this;
        else Destroy(gameObject);
    }

    public void PlaySound(AudioClip clip)
    {
        // A clip left unassigned is skipped without error, so callers may pass empty slots.
        if (clip != null) sfxSource.PlayOneShot(clip);
    }

    public void PlayUIClick()
    {
        PlaySound(uiClick);
    }
}
