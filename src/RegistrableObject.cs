/*
 * Base component that adds itself to the ObjectRegistryManager each time it is enabled and then
 * runs the Appear hook for subclasses; Disappear removes it.
 */
using UnityEngine;

public class RegistrableObject : MonoBehaviour {

    ObjectRegistryManager objectRegistryManager;
    
    void OnEnable () {
        
        // The manager is looked up lazily from the Toolbox and cached for later enables and for
        // Disappear.
        if (objectRegistryManager == null) {
            objectRegistryManager = Toolbox.Instance.GetToolboxComponent<ObjectRegistryManager>();
        }
        
        objectRegistryManager.RegisterObject(this);
        
        Appear();
    }

    protected virtual void Appear() {
    }

    public virtual void Disappear() {
        if (objectRegistryManager == null) {
            objectRegistryManager = Toolbox.Instance.GetToolboxComponent<ObjectRegistryManager>();
        }

        objectRegistryManager.UnregisterObject(this);
    }
}
