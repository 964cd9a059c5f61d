using UnityEngine;
using System;

namespace CALLAVEL
{
    /*
     * Component to be attached to the Clue GameObjects.
     * This component manage blue ball sounds. 
     */
    public class BlueCubeScript : MonoBehaviour
    {
        private AudioSource audioSource;
        private InteractiveElementScript interactiveElement;

        // Use this for initialization
        void Start()
        {
            //Need to set the necessary parameteres
            interactiveElement = gameObject.GetComponent<InteractiveElementScript>();
            // The handler uses interactiveElement and audioSource, which are both assigned here.
            interactiveElement.ElementVisibilityChanged += ElementVisibilityChanged;
            audioSource = gameObject.GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        //Pointer has selected or lost the cube
        private void ElementVisibilityChanged(object sender, EventArgs e)
        {
            // The same event fires on gaining and on losing focus, so IsFocused decides which case
            // this is.
            if(interactiveElement.IsFocused)
            {

                if(audioSource.isPlaying)
                {
                    audioSource.UnPause();
                }
                else
                {
                    audioSource.Play();
                }
            }
            else
            {
                // Losing focus pauses the clip only if it is playing, so a stopped clip stays
                // stopped.
                if(audioSource.isPlaying)
                {
                    audioSource.Pause();
                }
            }
        }
    }
}
