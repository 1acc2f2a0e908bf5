/*
 * Plays the game's sounds through one AudioSource per AudioType, created in Awake and picked by
 * the enum's integer value, so clips must follow the enum's order. The static Instance is
 * whichever AudioCtrl woke last. Playing and resuming do nothing while DataCtrl's sountOff is 1.
 */
using UnityEngine;

public class AudioCtrl : MonoBehaviour
{

    private static AudioCtrl audioInstance;
    public static AudioCtrl Instance
    {
        get
        {
            return audioInstance;
        }
    }

    // One clip per AudioType, in the enum's order.
    public AudioClip[] clips;

    private AudioSource[] sources;

    void Awake()
    {
        audioInstance = this;
        int count = System.Enum.GetValues(typeof(AudioType)).Length;
        sources = new AudioSource[count];
        for (int i = 0; i < count; i++)
        {
            sources[i] = gameObject.AddComponent<AudioSource>();
            // A null or short clips array leaves the remaining sources without a clip.
            if (clips != null && i < clips.Length)
            {
                sources[i].clip = clips[i];
            }
            sources[i].loop = IsLooping((AudioType)i);
        }
    }

    // The sounds that the game stops itself loop; the others play once.
    private bool IsLooping(AudioType type)
    {
        return type == AudioType.BGMNORMAL || type == AudioType.BGMBOSS || type == AudioType.WCMAN
            || type == AudioType.SHOOT || type == AudioType.UICOUNTDOWN || type == AudioType.WARNING;
    }

    public void PlaySfx(AudioType type)
    {
        if (DataCtrl.Instance.sountOff == 1)
        {
            return;
        }
        AudioSource source = sources[(int)type];
        // Asking again for a looping sound that is already playing keeps it going; a one-shot
        // sound restarts.
        if (source.loop && source.isPlaying)
        {
            return;
        }
        source.Play();
    }

    public void StopSfx(AudioType type)
    {
        sources[(int)type].Stop();
    }

    public void PlayBgm(AudioType type)
    {
        // BGMBOSS stops BGMNORMAL, and any other type stops BGMBOSS, so at most one of the two
        // tracks is left playing.
        StopSfx(type == AudioType.BGMBOSS ? AudioType.BGMNORMAL : AudioType.BGMBOSS);
        PlaySfx(type);
    }

    public void StopBgm()
    {
        StopSfx(AudioType.BGMNORMAL);
        StopSfx(AudioType.BGMBOSS);
    }

    public void PauseBgm(AudioType type)
    {
        sources[(int)type].Pause();
    }

    public void ResumeBgm(AudioType type)
    {
        if (DataCtrl.Instance.sountOff == 1)
        {
            return;
        }
        sources[(int)type].UnPause();
    }
}
