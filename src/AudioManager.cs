/*
 * Keeps one AudioSource for one-shot sound effects. The first instance survives scene loads and is
 * reached through the static instance field; any later copy is destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    AudioSource audioSource;

    // SFX
    [Range(0f, 1f)]

    [SerializeField] float volume;
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlaySFX(AudioClip _audio)
    {
        // PlayOneShot lets clips overlap on the one source, and each is scaled by the serialized
        // volume.
        audioSource.PlayOneShot(_audio, volume);
    }

}
