/*
 * Represents one cube face: m_Id is its current slot in CubeFaceTable.m_Faces and m_CurrentFace is
 * its shape name. ChangeFace shows only the child model for that shape. LaunchBeam plays the
 * matching particles, and good or critical hits add score through PlayerInfosScript using the
 * Cube's current level.
 */
using UnityEngine;

namespace Garmeria
{
    public class CubeFaceId : MonoBehaviour
    {
    	public int m_Id;
    	public string m_CurrentFace = "circle";
    	protected TickScript m_TickScript;
    	protected PlayerInfosScript m_ScoreCamera;

        // Use this for initialization
        protected void Start()
        {
        	ChangeFace(m_CurrentFace);
        	m_TickScript = GameObject.Find("Cube").transform.GetComponent<TickScript>();
        	m_ScoreCamera = GameObject.Find("PlayerInfosCamera").GetComponent<PlayerInfosScript>();
        }
        
        public void ChangeFace(string face)
        {
        	m_CurrentFace = face;
        	
        	foreach(Transform child in transform)
        	{
        		if (child.tag == "cubeFace")
        		{
        		    // A child tagged cubeFace stays visible only when its name is "face_" plus the
        		    // shape, e.g. "face_circle", so switching shape hides the previous model.
        		    child.GetComponent<Renderer>().enabled = child.name == "face_" + face;
        		}
        	}
        }
    
    	public void LaunchBeam(string type)
    	{
    		switch(type)
    		{
    			case "wrong" :
    				transform.Find("beamWrong").GetComponent<ParticleSystem>().Play();
    				break;
    			case "good" :
    				transform.Find("beam").GetComponent<ParticleSystem>().Play();
    				// Score uses level + 1, so level 0 counts as 1, and the bool marks a critical
    				// hit. "wrong" adds no score, and any other type string plays nothing.
    				m_ScoreCamera.UpdateScore(m_TickScript.m_CurrentLevel + 1,false);
    				break;
    			case "critical" :
    				transform.Find("beam").GetComponent<ParticleSystem>().Play();
    				transform.Find("beam_criticalAdd").GetComponent<ParticleSystem>().Play();
    				m_ScoreCamera.UpdateScore(m_TickScript.m_CurrentLevel + 1,true);
    				break;
    		}		
    	}        
    }
}
