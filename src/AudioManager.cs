/*
 * Plays one-shot sounds by resource name through a pool of AudioPlayer components on this object.
 * An idle player is reused, and a new player with its own AudioSource is added only when all are
 * busy. Awake creates a separate player kept for music.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    [HideInInspector]
    public AudioPlayer musicAudioPlayer;
    private List<AudioPlayer> audioPlayers = new List<AudioPlayer>();
    private void Awake()
    {
        musicAudioPlayer = gameObject.AddComponent<AudioPlayer>();
        musicAudioPlayer.audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void Play(string resName)
    {
        if (string.IsNullOrEmpty(resName)) return;
        AudioPlayer player = GetAudioPlayer();
        player.Play(resName, false);
    }

    public AudioPlayer GetAudioPlayer()
    {
        foreach (AudioPlayer p in audioPlayers)
        {
            // A player that is still playing is skipped, so overlapping sounds each get their own
            // source. The pool only grows and is never trimmed.
            if (p.audioSource.isPlaying) continue;
            return p;
        }
        AudioPlayer player = gameObject.AddComponent<AudioPlayer>();
        player.audioSource = gameObject.AddComponent<AudioSource>();
        audioPlayers.Add(player);
        return player;
    }
}
