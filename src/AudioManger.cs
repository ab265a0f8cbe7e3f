using UnityEngine;

public class AudioManger : MonoSingletonBase<AudioManger>
{
	public enum SoundName { ButtonClick, Fuelout }

	// There is no sound device here: the sound's name is logged.
	public void PlaySound(SoundName name) { Debug.Log("Sound: " + name); }
}
