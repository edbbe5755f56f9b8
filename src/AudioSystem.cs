/*
 * Plays a named clip from the sound resources through one AudioSource, created on first use. The
 * on/off switch is read from stored config on each call, and any stored value other than "on"
 * counts as off.
 */
using UnityEngine;

/// <summary>
/// Plays the sounds under Resources/sound unless sound is switched off.
/// </summary>
public static class AudioSystem
{
	static AudioSource source;

	public static bool isSoundOn {
		get { return Storage.ReadConfig ("sound", "on") == "on"; }
		set { Storage.WriteConfig ("sound", value ? "on" : "off"); }
	}

	public static void PlayOneShotEffect(string name)
	{
		if (!isSoundOn) {
			return;
		}
		AudioClip clip = Resources.Load<AudioClip> ("sound/" + name);
		if (clip == null) {
			return;
		}
		if (source == null) {
			source = new GameObject ("AudioSystem").AddComponent<AudioSource> ();
		}
		source.PlayOneShot (clip);
	}
}
