using UnityEngine;

namespace Garmeria
{
    public class MatchRotation : MonoBehaviour
    {   
        protected Transform target;
    
        // Use this for initialization
        protected void Start()
        {
        	// Follows the main camera's parent, so the main camera must have one.
        	target = Camera.main.transform.parent;
        }

        // Update is called once per frame
        protected void Update()
        {
            transform.rotation = target.rotation;
        }
    }
}
