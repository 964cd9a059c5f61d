/*
 * Shows and hides the main AR object with scale tweens and drives a floor indicator while the
 * object is being placed. Appear activates the object, grows it and starts positioning. Disappear
 * shrinks it, stops positioning and deactivates it once the shrink completes.
 */
using UnityEngine;

public class ARMainObject : RegistrableObject
{
    public bool isDonePositioning;
    [SerializeField]
    private GameObject floorIndicator;
    [SerializeField]
    private bool isImage;
    [SerializeField]
    private float transitiontime = 0.8f;

    public void StartPositioning()
    {
        if(!isImage)
        {
            isDonePositioning = false;
            floorIndicator.SetActive(true);
        }
    }

    public void StopPositioning()
    {
        if (!isImage)
        {
            isDonePositioning = true;
            floorIndicator.SetActive(false);
        }
    }

    protected override void Appear()
    {
        base.Appear();

        gameObject.SetActive(true);

        // An interrupted Disappear's shrink is cancelled, so it does not deactivate the object, and
        // the scale is reset to zero so every appearance grows from nothing.
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.zero;

        LeanTween.scale(gameObject, Vector3.one, transitiontime).setEaseOutBack();

        StartPositioning();
    }

    public override void Disappear()
    {
        base.Disappear();

        // Deactivation waits for the shrink to finish through the EndDisappear callback, and a
        // later Appear cancels that callback.
        LeanTween.scale(gameObject, Vector3.zero, transitiontime).setEaseInBack().setOnComplete(EndDisappear);

        StopPositioning();
    }

    private void EndDisappear()
    {
        gameObject.SetActive(false);
    }

    public void FinishPositioning()
    {
        // Unlike StopPositioning, this marks positioning done even when isImage is set, and it
        // leaves the floor indicator as it is.
        isDonePositioning = true;
    }
}
