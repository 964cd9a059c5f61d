// Stand-in for ARCore's HelloAR example controller (GoogleARCore.Examples.HelloAR), written from its callers in src/.
using UnityEngine;

namespace GoogleARCore.Examples.HelloAR
{
    /// <summary>
    /// The ARCore session controller; callers only flag that scanning has started.
    /// </summary>
    public class ARCoreMainController : MonoBehaviour
    {
        public bool hasStarted;
    }
}
