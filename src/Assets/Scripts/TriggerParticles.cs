using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Garmeria
{
	public class TriggerParticles : MonoBehaviour {

	    public ParticleSystem associatedBeam;     //Attach a particle system in the editor

		public float timeBeforeSceneSwitch = 3f;//Delay before the scene is switched (in second)
		protected float timeSwitch = -10;//Time when the scene need to be switch (in second)

        protected void particleBurst()
	    {
	        associatedBeam.Play();
	    }

	    public void launch()
	    {
	        transform.GetComponentInChildren<Animator>().SetTrigger("trigger");
            StartCoroutine("loadGame");
            // The fade and the scene load share timeBeforeSceneSwitch, so the white fade completes
            // as the scene switches.
            Camera.main.transform.GetChild(0).GetComponent<WhiteFade>().StartFade(timeBeforeSceneSwitch);
	    }

	    protected IEnumerator loadGame()
		{
			timeSwitch = Time.time;
			
			while(Time.time < timeSwitch + timeBeforeSceneSwitch){//While durring this time
				yield return null;
			}

		    // Loads the scene at build index 1.
		    SceneManager.LoadScene(1);
		}
	}
}
