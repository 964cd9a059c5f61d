/*
 * Sets up the attached AudioSource at start as a looping, fully 3D sound whose volume fades with
 * distance.
 */
using UnityEngine;
using CALLAVEL;

namespace CALLAVEL
{
    /// <summary>
    /// Unity adds an AudioSource if one is missing, so GetComponent in Start finds one.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class AudioElementScript : MonoBehaviour
    {

        AudioSource audioSource;
        // Start is called before the first frame update
        void Start()
        {
            audioSource = GetComponent<AudioSource>();

            EnableAudioSource();
        }

        void EnableAudioSource()
        {
            audioSource.enabled = true;
            // 256 is Unity's lowest priority, so this source is dropped first when voices run out.
            audioSource.priority = 256;
            audioSource.volume = 1f;
            audioSource.loop = true;
            // Volume falls linearly from full at 1 unit to silent at 40; at 20.5 units it is half.
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.minDistance = 1f;
            audioSource.maxDistance = 40f;
            // A blend of 1 makes the sound fully 3D, so the distance settings apply.
            audioSource.spatialBlend = 1f;
        }

        void DisableAudioSource()
        {
            audioSource.enabled = false;
        }

        // Update is called once per frame
        void LateUpdate()
        {
        }
    }
}
