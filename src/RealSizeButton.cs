/*
 * Toggles a target between full scale and a reduced scale with a tween, and the target starts at
 * the reduced scale.
 */
using UnityEngine;

public class RealSizeButton : MonoBehaviour
{
    [SerializeField]
    private GameObject targetObject;

    [SerializeField]
    private float transitionTime = 0.5f, scaleMultiplier = 0.5f;

    private int currentTweenId;

    void Start()
    {
        targetObject.transform.localScale = Vector3.one * scaleMultiplier;
    }

    public void ToggleSize(bool isOn)
    {
        // Cancelling the previous tween by id keeps a quick second toggle from fighting the first;
        // e.g. with scaleMultiplier 0.5, turning off tweens to half size from whatever the current
        // scale is.
        LeanTween.cancel(currentTweenId);

        if (isOn)
        {
            currentTweenId = LeanTween.scale(targetObject, Vector3.one, transitionTime).setEaseInOutBack().id;
        }
        else
        {
            currentTweenId = LeanTween.scale(targetObject, Vector3.one * scaleMultiplier, transitionTime).setEaseInOutBack().id;
        }
    }
}
