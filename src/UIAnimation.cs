/*
 * Hides targetGO when isOn is true and shows it when false.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour {

    [SerializeField] GameObject targetGO;

    public void ToggleAnimation (bool isOn) {
        targetGO.SetActive(!isOn);
    }
}
