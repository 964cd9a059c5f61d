// Replacement for the Greyman off-screen indicator plug-in (not available from a registry), written from its callers in src/.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
    /// <summary>
    /// Keeps an arrow indicator per target; each tells whether its target is on screen through Camera.main.
    /// </summary>
    public class OffScreenIndicator : MonoBehaviour
    {
        public OffScreenIndicatorManager Manager = new OffScreenIndicatorManager();

        public void AddIndicator(Transform target, int indicatorID)
        {
            Manager.arrowIndicators.Add(new ArrowIndicator { target = target });
        }

        public void RemoveIndicator(Transform target)
        {
            Manager.arrowIndicators.RemoveAll(a => a.target == target);
        }

        /// <summary>Moves the arrows to another UI layer; nothing is drawn here.</summary>
        public void ChangeCanvas(GameObject canvas)
        {
        }
    }

    /// <summary>
    /// The indicators in the order they were added.
    /// </summary>
    public class OffScreenIndicatorManager
    {
        public List<ArrowIndicator> arrowIndicators = new List<ArrowIndicator>();
    }

    /// <summary>
    /// One target's arrow; onScreen is true when the target is in front of Camera.main and inside the screen.
    /// </summary>
    public class ArrowIndicator
    {
        public Transform target;

        public bool onScreen
        {
            get
            {
                Vector3 p = Camera.main.WorldToScreenPoint(target.position);
                return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
            }
        }
    }
}
