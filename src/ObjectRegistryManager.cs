/*
 * Holds at most one registered main object and raises an event when it is set or cleared. A
 * registration made while an object is held is ignored, and unregistering any object other than
 * the held one does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectRegistryManager : ToolboxRegistrable
{
    public RegistrableObject arMainObject;

    public UnityEvent registeredObject;
    public UnityEvent unregisteredObject;

	public void RegisterObject(RegistrableObject objectToRegister)
    {
        if(arMainObject == null)
        {
            arMainObject = objectToRegister;
            registeredObject.Invoke();

            return;
        }
    }

    public void UnregisterObject(RegistrableObject objectToUnregister)
    {
        if (arMainObject == objectToUnregister)
        {
            arMainObject = null;
            unregisteredObject.Invoke();

            return;
        }
    }
}
