/*
 * Holds the scene's sound-effect AudioSource behind a static Instance set in Awake.
 * PlaySoundEffect swaps in the clip and plays it, so a new effect cuts off any effect still
 * sounding.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;
    public static AudioManager Instance
    {
        get
        {
            if(_instance == null)
            {
                Debug.Log("Audio manager fail");
            }
            return _instance;
        }
    }

    public AudioSource _effectMusic;

    private void Awake()
    {
        _instance = this;
    }

    public void PlaySoundEffect(AudioClip clipToPlay)
    {
        _effectMusic.clip = clipToPlay;
        _effectMusic.Play();
    }

}
