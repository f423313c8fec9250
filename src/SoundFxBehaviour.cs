/*
 * Plays one clip on its AudioSource and counts down the clip length on each unpaused frame. When
 * the count runs out, it removes itself from SoundManagerController's stored sounds and recycles
 * its object.
 */
using UnityEngine;

public class SoundFxBehaviour : MonoBehaviour
{
    [HideInInspector]
    public AudioSource AudioSource;

    private float _time;
    private bool _paused;

    private void Awake()
    {
        AudioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        // While paused, the countdown stops along with the audio, so a paused sound stays alive
        // past its clip length.
        if (_paused) return;

        if (_time > 0)
        {
            _time -= Time.deltaTime;
            return;
        }

        Singleton<SoundManagerController>.Instance.StoredSounds.Remove(this);
        gameObject.Recycle();
    }

    public void SetUp(AudioClip audioClip, float volume, float pitch)
    {
        AudioSource.clip = audioClip;
        AudioSource.volume = volume;
        AudioSource.pitch = pitch;
        AudioSource.Play();
        _time = audioClip.length;
    }

    public void PauseToggle(bool paused)
    {
        _paused = paused;
        if (paused)
        {
            AudioSource.Pause();
        }
        else
        {
            AudioSource.UnPause();
        }
    }
}
