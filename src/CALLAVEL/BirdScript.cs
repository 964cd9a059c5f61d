using UnityEngine;

namespace CALLAVEL
{
    /*
     * Component to be attached to the Bird GameObject.
     * This script makes the Bird wander around, chasing a randomly placed eagle target.
     */ 
    public class BirdScript : MonoBehaviour
    {
        public Transform Limit;
        public Transform eagleTarget;
        public MainObjectScript mainObjectScript;

        private float RotationSpeed = 0.5f;
        public float MoveSpeed = 0.02f;
        public float MinDist = 0.01f;

        private float targetY;
        private bool hasSetTargetY;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Nothing moves until the main object has been placed in the scene.
            if (!mainObjectScript.IsMainObjectPositioned)
                return;

            if (eagleTarget == null)
                return;

            // Capture the target's starting height before the first ResetTarget call, because
            // ResetTarget bounds the new height by targetY.
            if (!hasSetTargetY)
            {
                targetY = eagleTarget.localPosition.y;
                eagleTarget.localPosition = ResetTarget();
                hasSetTargetY = true;
            }

            //Bird new rotation
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(eagleTarget.localPosition - transform.localPosition), RotationSpeed * Time.deltaTime);

            //If far from eagle: Get it close. Else: Set eagle target to new position.
            if (Vector3.Distance(transform.localPosition, eagleTarget.localPosition) >= MinDist)
            {
                transform.position += transform.forward * MoveSpeed * Time.deltaTime;
            }
            else
            {
                eagleTarget.localPosition = ResetTarget();
            }
        }

        //From limits, determine new target to bird chase.
        private Vector3 ResetTarget()
        {
            Bounds bounds = Limit.GetComponent<MeshFilter>().mesh.bounds;

            // Half the Limit mesh's width, scaled by the Limit's own scale. For example, a mesh 10
            // wide at scale 0.5 gives x = 2.5, so targets land between -2.5 and 2.5.
            float x = (bounds.size.x * Limit.localScale.x) * 0.5f;
            float z = (bounds.size.z * Limit.localScale.z) * 0.5f;

            // Height stays within 0.2 of the height captured on the first update.
            return new Vector3(Random.Range(x, -x), Random.Range(targetY - 0.2f, targetY + 0.2f), Random.Range(z, -z));
        }
    }
}
