using UnityEngine;
using UnityEngine.SceneManagement;

namespace Garmeria
{
	public class TriggerParticlesDisplayBitmap : MonoBehaviour {

		public ParticleSystem associatedBeam;     //Attach a particle system in the editor

		protected Animator m_Animator;

        // ne pas supprimer les fonctions appelées dans l'animator!.
		protected void Start()
		{
	        m_Animator = GetComponent<Animator>();
		}

		protected void ParticleBurst()
		{
			associatedBeam.Play();
		}

	    public void Launch()
	    {
	        // This only starts the animation. Unlike TriggerParticles, no scene switch follows.
	        m_Animator.SetTrigger("trigger");
	    }
	}
}
