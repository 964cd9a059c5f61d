using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is responsible for storing and returning components that other components rely on to access certain functionalities
/// </summary>
public class Toolbox
{
    /// <summary>
    /// The dictionary holding all registered components.
    /// </summary>
    private Dictionary<string, Object> components;

    /// <summary>
    /// Indicates whether the Toolbox is in "debug mode", where certain state changes are printed to the console.
    /// </summary>
    public bool debugMode = false;

    /// <summary>
    /// The singleton instance later returned for every call to retrieve the toolbox instance.
    /// </summary>
    private static Toolbox _instance;

    /// <summary>
    /// The protected constructor is referenced within the property, so that
    /// the object is constructued upon the first call to retrieve it and
    /// cannot be directly instantiated by other classes.
    /// </summary>
    protected Toolbox()
    {
        Initialize();
    }

    /// <summary>
    /// The property used to retrieve the instance, or construcuts it if it hasn't been conttructed already.
    /// </summary>
    public static Toolbox Instance
    {
        get
        {
            // Created on first access and held in a static, so entries outlive scene loads until
            // components deregister.
            if (_instance == null)
            {
                _instance = new Toolbox();
                return _instance;
            }
            else
            {
                return _instance;
            }
        }
        set
        {
            _instance = value;
        }
    }

    /// <summary>
    /// Simple initializing method for the dictionary.
    /// </summary>
    protected void Initialize()
    {
        components = new Dictionary<string, Object>();
    }

    /// <summary>
    /// Method used to retrieve the registered matching controller of the passed in type.
    /// </summary>
    /// <typeparam name="T"> The type of the controller being retrieved</typeparam>
    /// <returns>The desired component</returns>
    public T GetToolboxComponent<T>() where T : MonoBehaviour
    {
        Object component;
        // Lookup uses the same full type name as registration, so a subclass is not found through
        // its base type.
        components.TryGetValue(typeof(T).ToString(), out component);

        // A missing entry is logged and null is returned, so callers must handle null.
        if (component == null)
        {
            Debug.LogError("The requested component " + typeof(T).Name + " is not registered in the toolbox");
        }

        return component as T;
    }

    /// <summary>
    /// Registers the passed in component.
    /// </summary>
    /// <param name="component">The component being registered.</param>
    public void RegisterToolboxComponent(MonoBehaviour component)
    {
        // One component per concrete type: a second instance of the same type is refused and only
        // logged.
        if (!components.ContainsValue(component) && !components.ContainsKey(component.GetType().ToString()))
        {
            components.Add(component.GetType().ToString(), component);
            if (debugMode) { Debug.Log("Component " + component.GetType().ToString() + " was registered successfully in the toolbox"); }
        }
        else
        {
            Debug.Log("Component " + component.GetType().ToString() + " has already been registered");
        }
    }

    /// <summary>
    /// Deregisters the passed in component.
    /// </summary>
    /// <param name="component">The component being deregistered.</param>
    public void DeregisterToolboxComponent(MonoBehaviour component)
    {
        // Only the registered instance removes the entry; a refused second instance leaves it.
        if (components.ContainsKey(component.GetType().ToString()) && components[component.GetType().ToString()] == component)
        {
            components.Remove(component.GetType().ToString());
            if (debugMode) { Debug.Log("Component " + component.GetType().ToString() + " was removed successfully from the toolbox"); }
        }
        else
        {
            Debug.Log("Component " + component.GetType().ToString() + " was already unregistered");
        }
    }
}
