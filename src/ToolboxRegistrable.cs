using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controller for getting perform adding and removal of the controller itself from the toolbox
/// </summary>
public class ToolboxRegistrable : MonoBehaviour
{
    #region Inherited
    /// <summary>
    /// Subclasses keep themselves in the Toolbox for as long as they are enabled.
    /// </summary>
    [Space(5)]
    [Header("Inherited")]
    private static bool instance;
    [SerializeField] protected bool isDebug;
    #endregion

    /// <summary>
    /// Register to toolbox
    /// </summary>
    void OnEnable()
    {
        // A subclass that declares its own OnEnable or OnDisable hides this one, and registration
        // then no longer happens.
        Toolbox.Instance.RegisterToolboxComponent(this);
    }

    /// <summary>
    /// Deregistering itself from the toolbox
    /// </summary>
    void OnDisable()
    {
        Toolbox.Instance.DeregisterToolboxComponent(this);
    }

    /// <summary>
    /// Checks if monocomponent registered in the toolbox is already referenced, or needs to be 
    /// </summary>
    /// <typeparam name="RegistrableType">Monocomponent registered in the toolbox</typeparam>
    /// <param name="registrable">Reference to be filled with the registered monocomponent</param>
    protected void GetRegistrable<RegistrableType>(ref RegistrableType registrable) where RegistrableType : MonoBehaviour
    {
        // Only looks up when the reference is empty, so repeated calls keep the first instance
        // found. A null result is reported here only when isDebug is set.
        if(registrable == null)
        {    
            registrable = Toolbox.Instance.GetToolboxComponent<RegistrableType>();
            if (isDebug)
            {
                if (registrable == null)
                {
                    Debug.LogError( "Manager " + typeof(RegistrableType).Name + " could not be registered in " + this);
                }
                else
                {
                    Debug.Log("Manager " + typeof(RegistrableType).Name + " was successfully registered in " + this);
                }
            }
        } 
        else
        {
            if (isDebug)
            {
                Debug.Log("Manager " + typeof(RegistrableType).Name + " was already registered in " + this);
            }
        }
    }

    /// <summary>
    /// Checks if the list passed in parameter is already instantiated, if not then it instantiates it
    /// </summary>
    /// <typeparam name="ListType">Type to be passed in parameter</typeparam>
    /// <param name="list">Reference of the list being passed in parameter</param>
    protected void InitializeList<ListType>(ref List<ListType> list)
    {
        // Only a null list is replaced; an existing list keeps its contents.
        if (list == null)
        {
            list = new List<ListType>();
            Debug.Log("List " + list + " was initialized correctly");
        }
        else
        {
            if (isDebug) { Debug.Log("List " + list + " was already initialized"); }
        }
    }
}
