/*
 * Swaps a single instantiated model in and out with scale tweens. GoToModel and ClearModels run
 * coroutines guarded by isGoingToModel, so a request made while one is running is dropped.
 * ShowModel and HideModel are guarded by isTransitioning, which the tween's completion callback
 * clears. GoToModel hides the current model, waits instantiationDuration, shows the new one and
 * waits again. In Update, keypad keys 0 to 2 call GoToModel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ModelInstantiator : ToolboxRegistrable
{
    [SerializeField]
    public GameObject[] modelPrefabs;

    [SerializeField]
    private Transform modelParentPlane;
    [SerializeField]
    private Transform modelParentImage;
    [SerializeField]
    private GameObject currentModel;
    /// <summary>
    /// Index of the model on show, or -1 when none is shown; GoToModelCoroutine does nothing when
    /// asked for this index.
    /// </summary>
    [SerializeField]
    private int lastIndex;

    [SerializeField]
    private bool isTransitioning;
    [SerializeField]
    private bool isGoingToModel;

    [SerializeField]
    private float instantiationDuration;

    // Use this for initialization
    void Start ()
    {
        lastIndex = -1;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Keypad0))
        {
            GoToModel(0);
        }
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            GoToModel(1);
        }
        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            GoToModel(2);
        }
    }

    public void GoToModel(int modelIndex)
    {
        if (isGoingToModel)
        {
            return;
        }

        isGoingToModel = true;

        StartCoroutine(GoToModelCoroutine(modelIndex));
    }

    public void ClearModels()
    {
        if (isGoingToModel)
        {
            return;
        }

        isGoingToModel = true;

        StartCoroutine(ClearModelsCoroutine());
    }

    public void ShowModel(int modelIndex)
    {
        if (isTransitioning)
        {
            return;
        }
        isTransitioning = true;

        // The plane parent is used when a plane was detected and the image parent otherwise, even
        // when no image was detected either.
        if (Toolbox.Instance.GetToolboxComponent<ARSwitchManager>().hasDetectedPlane)
        {
            currentModel = Instantiate(modelPrefabs[modelIndex], modelParentPlane);
        }
        else
        {
            currentModel = Instantiate(modelPrefabs[modelIndex], modelParentImage);
        }
        currentModel.transform.localScale = Vector3.zero;

        lastIndex = modelIndex;

        LeanTween.scale(currentModel, Vector3.one, instantiationDuration).setEaseOutBack().setOnComplete(EndTransitioning);
    }

    public void HideModel()
    {
        if (currentModel == null)
        {
            return;
        }
        if (isTransitioning)
        {
            return;
        }
        isTransitioning = true;

        lastIndex = -1;

        // destroyOnComplete destroys the model when the shrink ends, after which currentModel
        // compares equal to null under Unity's destroyed-object equality. lastIndex is reset
        // immediately, before the tween runs.
        LeanTween.scale(currentModel, Vector3.zero, instantiationDuration).setEaseInBack().setOnComplete(EndTransitioning).destroyOnComplete = true;
    }

    private void EndTransitioning()
    {
        isTransitioning = false;
    }

    private IEnumerator ClearModelsCoroutine()
    {
        HideModel();

        yield return new WaitForSeconds(instantiationDuration);

        isGoingToModel = false;
    }

    private IEnumerator GoToModelCoroutine(int modelIndex)
    {
        if (lastIndex != modelIndex)
        {
            if (currentModel != null)
            {
                HideModel();

                yield return new WaitForSeconds(instantiationDuration);
            }

            // With a null prefab the old model is still hidden, which leaves no model shown and
            // lastIndex at -1.
            if (modelPrefabs[modelIndex] != null)
            {
                ShowModel(modelIndex);

                yield return new WaitForSeconds(instantiationDuration);
            }
        }

        isGoingToModel = false;
    }
}
