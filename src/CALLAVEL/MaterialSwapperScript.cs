/*
 * Swaps the first material slot of this object's renderer between a high and a low variant. If the
 * requested variant is unset, the call does nothing.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class MaterialSwapperScript : MonoBehaviour
    {
        public Material materialHigh;
        public Material materialLow;
        
        void Start()
        {
        }

        public void ChangeToLow()
        {
            if (materialLow == null)
                return;

            // Renderer.materials returns a copy of the array, so the edited array must be assigned
            // back to take effect.
            var materials = GetComponent<Renderer>().materials;
            materials[0] = materialLow;
            GetComponent<Renderer>().materials = materials;
        }

        public void ChangeToHigh()
        {
            if (materialHigh == null)
                return;
            var materials = GetComponent<Renderer>().materials;
            materials[0] = materialHigh;
            GetComponent<Renderer>().materials = materials;
        }
    }
}
