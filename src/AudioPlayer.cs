/*
 * Loads a sound clip by name through ResourceManager and plays it on the assigned AudioSource.
 * Play starts a load at once. Play2 only queues a name, which Update loads once nothing is loading
 * or playing. Play3 plays a clip already in hand. The loading flag keeps Update from starting a
 * second load while a callback is pending.
 */
using UnityEngine;

//音乐与音效类
public class AudioPlayer: MonoBehaviour
{
    public AudioSource audioSource;

    private bool loading = false;
    private bool loopType;
    private string audioResName = string.Empty;

    public void Play(string resName, bool loop = false)
    {
        // Clearing the queued name first lets a direct Play cancel anything Play2 left waiting. An
        // empty name stops playback instead.
        audioResName = string.Empty;
        if (string.IsNullOrEmpty(resName))
        {
            loading = false;
            audioSource.Stop();
        }else
        {
            LoadAsset(resName, loop);
        }
    }

    public void Play2(string resName, bool loop)
    {
        loopType = loop;
        audioResName = resName;
    }

    public void Play3(AudioClip clip, bool loop)
    {
        audioSource.clip = clip;
        audioSource.loop = loop;
        audioSource.Play();
    }

    public void Stop()
    {
        audioSource.Stop();
    }

    public void Resume()
    {
        audioSource.Play();
    }

    private void Update()
    {
        if (loading || audioSource.isPlaying || audioResName == string.Empty) return;
        LoadAsset(audioResName, loopType);
        audioResName = string.Empty;
    }

    private void LoadAsset(string resName, bool loop)
    {
        loading = true;
        audioSource.loop = loop;
        Singleton<ResourceManager>.Instance.LoadSound(resName, (clip)=> {
            audioSource.clip = clip;
            audioSource.Play();
            loading = false;
        });
    }
}
