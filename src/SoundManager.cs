/*
 * Keeps the first SoundManager as instance; a later one destroys its own object. OnPause stops the
 * music and every listed gangster source, and the fail and complete cues play as one-shots on the
 * shared sound source.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    // The gangsters' sources; each adds its own in OnEnable.
    public List<AudioSource> enemies = new List<AudioSource>();

    public AudioSource music;

    public AudioSource sound;

    public AudioClip shot;

    public AudioClip fail;

    public AudioClip complete;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this.gameObject);
    }

    public void OnPause()
    {
        music.Stop();

        foreach (AudioSource enemy in enemies)
        {
            // Skips sources that are null or destroyed since they were added.
            if (enemy)
                enemy.Stop();
        }
    }

    public void onGameFail()
    {
        sound.PlayOneShot(fail);
    }

    public void onGameComplete()
    {
        sound.PlayOneShot(complete);
    }
}
