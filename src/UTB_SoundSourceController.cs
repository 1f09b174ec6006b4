/*
 * Registers this object's AudioSource with UTB_SoundController under the name of type while
 * enabled, and removes it when disabled. The controller must already exist.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class UTB_SoundSourceController : MonoBehaviour {
    public UTB_SoundController.Sounds type;

    void Start()
    {
        gameObject.name = type.ToString();
    }

    void OnEnable()
    {
        UTB_SoundController.RegisterAudioSource(type.ToString(), gameObject.GetComponent<AudioSource>());
    }
    private void OnDisable()
    {
        UTB_SoundController.UnregisterAudioSource(type.ToString(), gameObject.GetComponent<AudioSource>());
    }
}
