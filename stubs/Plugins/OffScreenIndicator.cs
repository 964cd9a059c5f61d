// Replacement for the Greyman off-screen indicator plug-in (not available from a registry), written from its callers in src/.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
    /// <summary>
    /// Keeps an arrow indicator per target and works out each frame whether the target is on screen through Camera.main.
    /// </summary>
    public class OffScreenIndicator : MonoBehaviour
    {
        public OffScreenIndicatorManager Manager = new OffScreenIndicatorManager();

        /// <summary>The UI layer the arrows are drawn on, as last set by ChangeCanvas.</summary>
        public GameObject Canvas { get; private set; }

        public void AddIndicator(Transform target, int indicatorID)
        {
            ArrowIndicator arrow = new ArrowIndicator { target = target };
            arrow.Refresh();
            Manager.arrowIndicators.Add(arrow);
        }

        public void RemoveIndicator(Transform target)
        {
            Manager.arrowIndicators.RemoveAll(a => a.target == target);
        }

        public void ChangeCanvas(GameObject canvas)
        {
            Canvas = canvas;
        }

        void Update()
        {
            Manager.arrowIndicators.ForEach(a => a.Refresh());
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
        public bool onScreen;

        internal void Refresh()
        {
            Camera camera = Camera.main;
            Vector3 p = camera != null && target != null ? camera.WorldToScreenPoint(target.position) : new Vector3(0, 0, -1);
            onScreen = p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }
    }
}
