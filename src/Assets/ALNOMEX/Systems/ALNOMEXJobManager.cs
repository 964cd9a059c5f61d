/*
 * Provides one shared ALNOMEXJobManager component. The instance property returns the cached one,
 * or else finds one in the scene, or else creates a GameObject named JobManager to hold it;
 * quitting clears the cache.
 */
using UnityEngine;

namespace Assets.ALNOMEX.Systems
{
	public class ALNOMEXJobManager : MonoBehaviour 
	{
	    private static ALNOMEXJobManager _instance;
	    public static ALNOMEXJobManager instance
	    {
	        get
	        {
	            if(!_instance)
	            {
	                _instance = FindObjectOfType<ALNOMEXJobManager>();
	                if (!_instance)
	                {
	                    _instance = new GameObject("JobManager").AddComponent<ALNOMEXJobManager>();
	                }
	            }

	            return _instance;
	        }
	    }

		void OnApplicationQuit()
		{
			_instance = null;
		}
	}
}
