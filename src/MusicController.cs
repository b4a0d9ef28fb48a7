using UnityEngine;

/// <summary>
/// The background music on "Music": the hall's music, or the selected mode's during a round.
/// </summary>
public class MusicController : MonoBehaviour
{
    private static MusicController G_Music = null;

    private AudioSource source;

    public static MusicController GetSingleton()
    {
        return G_Music;
    }

    void Awake()
    {
        if (null == G_Music)
        {
            G_Music = this;
        }
        source = gameObject.GetComponent<AudioSource>();
        // voiceOn 1 means muted, as SoundController reads it.
        source.mute = PlayerPrefs.HasKey("voiceOn") && PlayerPrefs.GetInt("voiceOn") == 1;
    }

    public void setBgMusic()
    {
        Play("Sound/bgMusic");
    }

    public void SetThemeMusic()
    {
        Play("Sound/themeMusic" + FileData.GetSelectTheme());
    }

    private void Play(string url)
    {
        source.clip = Resources.Load(url, typeof(AudioClip)) as AudioClip;
        source.loop = true;
        source.Play();
    }

    public void MuteChange()
    {
        source.mute = !source.mute;
    }
}
