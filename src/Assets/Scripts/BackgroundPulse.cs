/*
 * Drops a sprite's alpha to pulseAlpha on each frame that m_Ticking is set, then lets it climb
 * back to defaultAlpha. The climb speed is tied to the tick interval of the TickScript on the
 * object named "Cube".
 */
using UnityEngine;

namespace Garmeria
{
    public class BackgroundPulse : MonoBehaviour
    {
        protected SpriteRenderer thisRenderer;
        public bool m_Ticking;
    	protected TickScript m_TickCalcScript;
    	
    	public float defaultAlpha = 0.5f;
    	public float pulseAlpha = 0.3f;
    	
    	
        // Use this for initialization
        protected void Start()
        {
        	thisRenderer = transform.GetComponent<SpriteRenderer>();
        	thisRenderer.color = new Color(1f, 1f, 1f, defaultAlpha);
        	m_TickCalcScript = GameObject.Find( "Cube").GetComponent<TickScript>();
        }

        // Update is called once per frame
        protected void Update()
        {
        	if ( m_Ticking)
        	{
        		thisRenderer.color = new Color(1f, 1f, 1f, pulseAlpha);
        	}
        	// Alpha rises by 2·Δt/interval each frame, so going from 0.3 back to 0.5 takes 0.1 of
        	// an interval (0.1 s with a 1 s tick). The last step may overshoot defaultAlpha
        	// slightly.
        	if ( thisRenderer.color.a < defaultAlpha) 	thisRenderer.color = new Color(1f, 1f, 1f, thisRenderer.color.a + 2 * (Time.deltaTime / m_TickCalcScript.m_IntervalTick));
        }
    }
}
