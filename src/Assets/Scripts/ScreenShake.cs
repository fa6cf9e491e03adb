/*
 * Jitters the object for ten frames around the position it had at Start, then puts it back there.
 */
using UnityEngine;
using System.Collections;

namespace Garmeria
{

	public class ScreenShake : MonoBehaviour {

	    protected Vector3 iniPosition;

		// Use this for initialization
		protected void Start () {
	        iniPosition = transform.position;
		}
	    public IEnumerator Shake()
	    {
	        for (int i = 0; i < 10; ++i)
	        {
	            // The same random offset is applied on all three axes.
	            transform.position = Vector3.one * Random.Range(-0.1f, 0.1f) + iniPosition;
	            yield return null;
	        }
            transform.position = iniPosition;
	    }

	}
}
