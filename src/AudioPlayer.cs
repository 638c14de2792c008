/*
 * Plays looping background music and sounds loaded from Resources under "Sound/", through one
 * lazily created AudioPlayer on an object that survives scene loads. PlaySound keeps one
 * AudioSource per sound name, made on first use, so replaying a name restarts that source and
 * StopSound can find it. StopSound ignores names never played.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    private static AudioPlayer _instance;
    public static AudioPlayer Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("[AudioPlayer]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AudioPlayer>();
            }
            return _instance;
        }
    }

    private AudioSource bgMusic;
    private Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();

    public void PlayBgMusic(string name)
    {
        // One looping source serves all music; a new name swaps its clip and restarts it.
        if (bgMusic == null)
        {
            bgMusic = gameObject.AddComponent<AudioSource>();
            bgMusic.loop = true;
        }
        bgMusic.clip = Resources.Load<AudioClip>("Sound/" + name);
        bgMusic.Play();
    }

    public void PlaySound(string name, float volume = 1, float delay = 0)
    {
        if (!sounds.ContainsKey(name))
        {
            sounds[name] = gameObject.AddComponent<AudioSource>();
            sounds[name].clip = Resources.Load<AudioClip>("Sound/" + name);
        }
        sounds[name].volume = volume;
        sounds[name].PlayDelayed(delay);
    }

    public void PlayUIButtonSound()
    {
        PlaySound("button");
    }

    public void StopSound(string name)
    {
        if (sounds.ContainsKey(name))
        {
            sounds[name].Stop();
        }
    }
}
