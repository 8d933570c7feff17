/*
 * Gives each assigned clip its own audio source on this game object when the component starts,
 * keeping that source in the matching field for other code to play. The siren source alone is made
 * quieter and looping.
 */
using UnityEngine;

[System.Serializable]
public class SoundController : MonoBehaviour
{
	public AudioSource ButtonAudioSource;
    public AudioClip ButtonAudioClip;

    public AudioSource policeSirenAudioSource;
    public AudioClip policeSirenAudioClip;

    public AudioSource GateAudioSource;
    public AudioClip GateAudioClip;

    public AudioSource HornAudioSource;
    public AudioClip HornAudioClip;

    public AudioSource SoundAudioSource;
    public AudioClip SoundAudioClip;

    public virtual void Start()
    {
        // A null or destroyed clip converts to false, so its source field keeps whatever was set
        // in the inspector.
        if (ButtonAudioClip)
            ButtonAudioSource = GameConstants.CreateAudioSource(ButtonAudioClip, gameObject);

        if (policeSirenAudioClip)
        {
            policeSirenAudioSource = GameConstants.CreateAudioSource(policeSirenAudioClip, gameObject);
            // Siren plays at 30% volume and repeats until stopped.
            policeSirenAudioSource.volume = 0.3f;
            policeSirenAudioSource.loop = true;
        }

        if (GateAudioClip)
            GateAudioSource = GameConstants.CreateAudioSource(GateAudioClip, gameObject);

        if (HornAudioClip)
            HornAudioSource = GameConstants.CreateAudioSource(HornAudioClip, gameObject);

        if (SoundAudioClip)
            SoundAudioSource = GameConstants.CreateAudioSource(SoundAudioClip, gameObject);
    
    }
}
