using UnityEngine;
using UnityEngine.Rendering;

namespace CALLAVEL
{
    [RequireComponent(typeof(MeshRenderer))]
    public class RemoveShadowScript : MonoBehaviour
    {

        void Awake()
        {
            RemoveShadow();
        }

        // Start is called before the first frame update
        void Start()
        {
            RemoveShadow();
        }

        // Update is called once per frame
        void Update()
        {
            // Reapplied every frame, so shadow casting is switched back off if anything else
            // enables it.
            RemoveShadow();
        }

        void RemoveShadow()
        {
            // Writes only when the mode differs.
            if (GetComponent<MeshRenderer>().shadowCastingMode != ShadowCastingMode.Off)
            {
                GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
            }
        }
    }
}
