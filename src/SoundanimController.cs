/*
 * Plays and stops AudioSources on this object by index. playAudio also registers the playing
 * source with the scene's ComicController and, in auto mode, schedules the next strip after the
 * clip ends.
 */
using UnityEngine;

public class SoundanimController : MonoBehaviour
{

    void playAudio(int num)
    {
        AudioSource[] audios = GetComponents<AudioSource>();
        // num indexes the AudioSource components in GetComponents order, and an index outside that
        // range throws.
        audios[num].Play();
        ComicController comic = GameObject.FindObjectOfType<ComicController>();
        comic.currentAudio = audios[num];
        if (comic.autoMode)
        {
            Debug.Log("Siguiente viñeta SOUND ANIM");
            // Waits one second past the clip length, so a 3.5 s clip advances the strip after 4.5
            // s.
            nextStripWithDelay(audios[num].clip.length + 1);
        }
    }

    void stopAudio(int num)
    {
        AudioSource[] audios = GetComponents<AudioSource>();
        audios[num].Stop();
    }

    void playAudioPage(int num)
    {
        // Unlike playAudio, this neither records the source on ComicController nor schedules the
        // next strip.
        AudioSource[] audios = GetComponents<AudioSource>();
        audios[num].Play();
    }

    void nextStripWithDelay(float delay)
    {
        ComicController comic = GameObject.FindObjectOfType<ComicController>();
        comic.nextStripWithDelay(delay);
    }

}
