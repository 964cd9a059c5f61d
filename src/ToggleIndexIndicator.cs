/*
 * Index UIManager.TouchedModelToggle reads to choose a model and info entry.
 */
using UnityEngine;

public class ToggleIndexIndicator : MonoBehaviour {

    public int index;

}
