using UnityEngine;

namespace CALLAVEL
{
    /// <summary>
    /// Plays one voice-over at a time on this object's AudioSource.
    /// </summary>
    public class VoiceOverManagerScript : MonoBehaviour
    {
        /// <summary>
        /// One clip per VoiceOverType, in the enum's order.
        /// </summary>
        public AudioClip[] voiceOvers;

        public void PlayVoiceOver(VoiceOverType voiceOverType)
        {
            AudioSource audioSource = GetComponent<AudioSource>();

            // A new voice-over cuts the one playing.
            audioSource.Stop();
            audioSource.clip = voiceOvers[(int)voiceOverType];
            audioSource.Play();
        }
    }
}
