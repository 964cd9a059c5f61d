using System.Collections;
using UnityEngine;

namespace CALLAVEL
{
    /// <summary>
    /// Loops one background track at a time on this object's AudioSource and fades its volume.
    /// </summary>
    public class MusicManagerScript : MonoBehaviour
    {
        public AudioClip greatPlainsPart1;
        public AudioClip greatPlainsPart2;
        public AudioClip edmundHillary;
        public AudioClip wagonTrain;

        public void PlayGreatPlainsPart1()
        {
            Play(greatPlainsPart1);
        }

        public void PlayGreatPlainsPart2()
        {
            Play(greatPlainsPart2);
        }

        public void PlayEdmundHillary()
        {
            Play(edmundHillary);
        }

        public void PlayWagonTrain()
        {
            Play(wagonTrain);
        }

        /// <summary>
        /// Fades from the current volume to the given one over the given seconds.
        /// </summary>
        public void ChangeVolume(float volume, float seconds)
        {
            // A new fade replaces one still running.
            StopAllCoroutines();
            StartCoroutine(FadeVolume(volume, seconds));
        }

        private void Play(AudioClip clip)
        {
            AudioSource audioSource = GetComponent<AudioSource>();

            // The track already playing goes on rather than restarting.
            if (audioSource.clip == clip && audioSource.isPlaying)
            {
                return;
            }

            audioSource.clip = clip;
            audioSource.loop = true;
            audioSource.Play();
        }

        private IEnumerator FadeVolume(float volume, float seconds)
        {
            AudioSource audioSource = GetComponent<AudioSource>();
            float startVolume = audioSource.volume;

            for (float time = 0f; time < seconds; time += Time.deltaTime)
            {
                audioSource.volume = Mathf.Lerp(startVolume, volume, time / seconds);
                yield return null;
            }

            audioSource.volume = volume;
        }
    }
}
