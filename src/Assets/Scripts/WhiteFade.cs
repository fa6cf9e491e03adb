using UnityEngine;
using UnityEngine.SceneManagement;

namespace Garmeria
{
	public class WhiteFade : MonoBehaviour {

		protected Color iniColor;//Keep the current color of the renderer
		protected float lengthFade = 1f;
		/// <summary>
		/// With the start at -100, both windows are already past, so Update changes nothing until
		/// StartFade is called.
		/// </summary>
		protected float timeStartFade = -100f;//Time when the fade begin (in second)

	    protected void Start() {
	        iniColor = GetComponent<Renderer>().material.color; //Save current color
	    }
		
	    protected void Update()
	    {
	        // The first 30% of the length holds the color, then alpha rises from 0 to 1 over the
	        // remaining 70%. For example, a length of 3 holds for 0.9 s and fades over 2.1 s.
	        if (Time.time < timeStartFade + 0.3f*lengthFade)
	        {
	            // Do nothing on first part
	        }
	        else if (Time.time < timeStartFade + lengthFade) //On second part
	        {
	            //Get the renderer and definie the color corresponding to the time
	            GetComponent<Renderer>().material.color = new Color(iniColor.r, iniColor.g, iniColor.b,
	                (Time.time - (timeStartFade + 0.3f*lengthFade))/(lengthFade*0.7f));
	        }
	    }

	    public void StartFade(float time)
		{
            lengthFade = time;
			timeStartFade = Time.time;
		}
	}
}
