/*
 * Switches the background music through the MusicManager, either from an assigned clip or from a
 * clip loaded by name under Resources.
 */
using UnityEngine;
using System.Collections;

public class MusicSwitcher : MonoBehaviour {

	public AudioClip clip;
	public string nameClip;
	public bool switchOnAwake = true;

	public float volumeMax = 1f;
	/// <summary>
	/// Does nothing if the named clip is already playing. Otherwise the assignment after
	/// AddComponent runs before that component's Start, which then loads the clip.
	/// </summary>
	public static void SwitchMusic(string name){
		string nameCurrent = MusicManager.getInstance().getNameCurrentClip ();
		if (!nameCurrent.Equals (name)) {
			new GameObject("SwitchMusic").AddComponent<MusicSwitcher>().nameClip = name;
        }
	}

    // Use this for initialization
    void Start () {
        Go();
    }

    public void Go()
    {
        if (clip != null)
        {
            switchAudioClip(clip);
        }
        else if (nameClip.Length > 0)
        {
            StartCoroutine(LoadAudio());
        }
    }

    public IEnumerator LoadAudio()
    {
        // Resources.Load runs synchronously; the yield only delays the switch until the end of the
        // frame.
        AudioClip loaded = Resources.Load("sound/music/" + nameClip, typeof(AudioClip)) as AudioClip;
        yield return new WaitForEndOfFrame();
        switchAudioClip(loaded);
    }

    public void switchAudioClip(AudioClip clip) {
		// A new clip fades in at volumeMax. If the same clip is already playing, both sources are
		// set straight to volumeMax instead.
		if (! MusicManager.getInstance().getClip().Equals (clip)) {
			MusicManager.getInstance ().volumeUp = volumeMax;
			MusicManager.getInstance ().playClipFade (clip, true);
		} else {
			MusicManager.getInstance ().volumeUp = volumeMax;
			MusicManager.getInstance().myAudioSource_0.volume = volumeMax;
            MusicManager.getInstance().myAudioSource_1.volume = volumeMax;
        }

	}

}
