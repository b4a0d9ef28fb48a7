/*
 * Plays sound clips loaded from Resources through one AudioSource on its own object and five
 * others found by name, picking a free source for each request. A static field lets other code
 * reach the first controller to wake. Start must run before StartPlay, SetMute or MuteChange,
 * because the sources are assigned there.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    public static SoundController G_Sound = null;

    private AudioSource source;
    private AudioSource source1;
    private AudioSource source2;
    private AudioSource source3;
    private AudioSource source4;
    private AudioSource source5;


    public SoundController() { }

    public static SoundController GetSingleton()
    {
        return G_Sound;
    }

    void Awake()
    {
        // Only the first instance to wake is stored; later ones leave the field unchanged.
        if (null == G_Sound)
        {
            G_Sound = this;
        }
    }

    void Start () {
        source = gameObject.GetComponent<AudioSource>();
        // Each named object must exist with an AudioSource, or this line throws and the remaining
        // sources stay unset.
        source1 = GameObject.Find("OtherSound1").GetComponent<AudioSource>();
        source2 = GameObject.Find("OtherSound2").GetComponent<AudioSource>();
        source3 = GameObject.Find("OtherSound3").GetComponent<AudioSource>();
        source4 = GameObject.Find("OtherSound4").GetComponent<AudioSource>();
        source5 = GameObject.Find("OtherSound5").GetComponent<AudioSource>();
        // A stored voiceOn of 1 mutes every source; a missing key or any other value leaves them
        // unmuted.
        int on = 0;
        if (PlayerPrefs.HasKey("voiceOn")) 
		{
			on = PlayerPrefs.GetInt("voiceOn");
        }

		SetMute(on == 1);
    }

    /// <summary>
    /// The own-object source is used whenever it is idle. Otherwise the first idle source among the
    /// five others is chosen. If all six are playing, the own-object source is reused, cutting off
    /// its current clip.
    /// </summary>
    private AudioSource GetAvailableAudio()
    {
        if (source.isPlaying)
        {
            if (!source1.isPlaying)
            {
                return source1;
            }
            else if (!source2.isPlaying)
            {
                return source2;
            }
            else if (!source3.isPlaying)
            {
                return source3;
            }
            else if( !source4.isPlaying)
            {
                return source4;
            }
            else if (!source5.isPlaying)
            {
                return source5;
            }
            else
            {
                return source;
            }
        }
        else
        {
            return source;
        }
    }

	public void StartPlay(string url, bool loop=false)
    {
        AudioSource audio = GetAvailableAudio();

        // If no AudioClip exists at this Resources path, the clip becomes null and Play produces
        // no sound.
        audio.clip = Resources.Load(url,typeof(AudioClip)) as AudioClip;
        audio.loop = loop;
        audio.Play();
    }

    public void SetMute(bool mute)
    {
        source.mute = mute;
        source1.mute = mute;
        source2.mute = mute;
        source3.mute = mute;
        source4.mute = mute;
        source5.mute = mute;
    }
    /// <summary>
    /// Each source is flipped on its own, so they stay matched only because SetMute in Start set
    /// them all alike.
    /// </summary>
    public void MuteChange()
    {
        source.mute = !source.mute;
        source1.mute = !source1.mute;
        source2.mute = !source2.mute;
        source3.mute = !source3.mute;
        source4.mute = !source4.mute;
        source5.mute = !source5.mute;
    }
    public void SetVolume(float value)
    {
        // Only the own-object source changes volume; the five others keep theirs.
        source.volume=value;
    }

	public void StopPlay()
    {
        // The null checks let this run before Start. Sources that never received a clip are
        // skipped.
        if (source!=null && source.clip != null)
        {
            source.Stop();
        }
        if (source1 != null && source1.clip != null)
        {
            source1.Stop();
        }
        if (source2 != null && source2.clip != null)
        {
            source2.Stop();
        }
        if (source3 != null && source3.clip != null)
        {
            source3.Stop();
        }
        if (source4 != null && source4.clip != null)
        {
            source4.Stop();
        }
        if (source5 != null && source5.clip != null)
        {
            source5.Stop();
        }
    }
}
