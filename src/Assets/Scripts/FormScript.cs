/*
 * A shape piece that moves along a state machine: spawn → stop1 → stop2 → stop3 → dash. Each Move
 * call eases it to the next stop point under its parent spawner, and from stop3 it triggers the
 * dash animation. A touch on the piece dashes it early and marks the hit critical. endAnim
 * compares the piece's shape with the cube face in the slot for its spawner side, plays the beam,
 * sound and shake feedback or costs a life, and returns the piece to the spawner's m_Instances
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garmeria
{
    public class FormScript : MonoBehaviour
    {
    	public string m_Shape = "circle";
    	/// <summary>
    	/// State names read by Move, TryToDash and endAnim: inactive, spawn, stop1–stop3,
    	/// normalEnter and critical.
    	/// </summary>
    	public string m_CurrentState = "inactive";
    	public AnimationCurve mvmtCurve;
    	/// <summary>
    	/// Slot in CubeFaceTable.m_Faces that this piece is judged against, taken from the parent's
    	/// name: right 1, left 3, up 4, down 5. Any other parent leaves it 0.
    	/// </summary>
    	protected int m_Direction;
    	protected Transform m_SpawnPoint;
    	protected Transform m_Stop1;
    	protected Transform m_Stop2;
    	protected Transform m_Stop3;
    	protected Transform m_BackgroundCam;
    	protected Animator m_Animator;
    	protected CubeFaceTable m_Cube;
    	protected PlayerInfosScript m_PlayerInfos;
    	protected TickScript m_TickScript;

        // Use this for initialization
        protected void Start()
        {
        	m_TickScript = GameObject.Find("Cube").GetComponent<TickScript>();
        	m_Cube = m_TickScript.GetComponent<CubeFaceTable>();
        	m_PlayerInfos = GameObject.Find("PlayerInfosCamera").GetComponent<PlayerInfosScript>();
            m_Animator = transform.GetComponent<Animator>();
            
            switch(transform.parent.name)
            {
                case "spawner_right":
                {
                    m_Direction = 1;
                    break;
                }
                case "spawner_left":
                {
                    m_Direction = 3;
                    break;
                }
                case "spawner_up":
                {
                    m_Direction = 4;
                    break;
                }
                case "spawner_down":
                {
                    m_Direction = 5;
                    break;
                }                
            }
        	// The spawn point and stops are children of the parent spawner, so each spawner side
        	// has its own path.
        	m_SpawnPoint = transform.parent.Find("spawnPoint");
        	m_Stop1 = transform.parent.Find("stop1");
        	m_Stop2 = transform.parent.Find("stop2");
        	m_Stop3 = transform.parent.Find("stop3");
        	
        	m_BackgroundCam = GameObject.Find("background prefab/parent camera/background camera").transform;
        }
        
        /// <summary>
        /// Advances one stage per call; states such as inactive, normalEnter or critical are
        /// ignored.
        /// </summary>
        public void Move()
        {
        	if(m_CurrentState == "spawn")
        	{
        		StartCoroutine(MoveTo(m_SpawnPoint.position, m_Stop1.position));
        		m_CurrentState = "stop1";
        	    // When leaving spawn, only the child under form_anim named "form_" plus m_Shape
        	    // stays visible, e.g. "form_square".
        	    foreach(Transform child in transform.FindChild("form_anim"))
                {
                    if (child.tag == "shapeModel")
                    {
                        child.GetComponent<Renderer>().enabled = child.name == "form_" + m_Shape;
                    }
                } 
        	}
        	else if(m_CurrentState == "stop1")
        	{
        		StartCoroutine(MoveTo(m_Stop1.position, m_Stop2.position));
        		m_CurrentState = "stop2";
        	}
            else if(m_CurrentState == "stop2")
        	{
        		StartCoroutine(MoveTo(m_Stop2.position, m_Stop3.position));
        		m_CurrentState = "stop3";
        	}
            else if(m_CurrentState == "stop3")
        	{
        		// Finishing through Move gives the state normalEnter, which endAnim scores as a
        		// normal hit rather than a critical one.
        		m_Animator.SetTrigger("dash");
        		m_CurrentState = "normalEnter";
        	}
        }
        
        protected void Update()
        {
        	// Execute Dash on Touch
            if (Input.touchCount == 1)
            {
                // Only a single touch on its first frame counts, and the ray is tested against
                // this piece's own collider, up to 100 units.
                Touch touch = Input.GetTouch(0);
                
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    RaycastHit hit;
                    if (GetComponent<Collider>() && GetComponent<Collider>().Raycast(ray, out hit, 100.0F))
                    {
                        TryToDash();
                    }
                }  
            }
        }
        
        protected void TryToDash()
        {
        	if (m_CurrentState == "stop3")
        	{
        		Dash();
        	}
        	else if (m_CurrentState == "stop2" || m_CurrentState == "stop1")
        	{
        		// Before stop3 the piece may dash only when no collider lies within 10 units along
        		// -transform.right; otherwise it logs and stays.
        		if (!Physics.Raycast(transform.position, -transform.right, 10.0f))
        		{
        			Dash();
        		}
        		else {
                    Debug.Log("FormScript::TryToDash => Can't dash.");
        		}
        	}
        }
        
        protected void Dash()
        {
        	// Cancels any running MoveTo so it stops setting the position during the dash.
        	StopAllCoroutines();
        	m_Animator.SetTrigger("dash");
        	// critical makes endAnim launch the critical beam instead of the good one.
        	m_CurrentState = "critical";
        }
        
        /// <summary>
        /// Counts the piece as checked and judges it against whichever face is in slot m_Direction
        /// at this moment, so any cube rotation made before now decides the result.
        /// </summary>
        protected void endAnim()
        {
        	m_TickScript.m_LevelCheckedPiecesCount++;
        	var currentFaceId = m_Cube.m_Faces[ m_Direction].GetComponent<CubeFaceId>();
        	if (currentFaceId.m_CurrentFace == m_Shape)
        	{
        		if (m_CurrentState == "critical")
        		{
        			currentFaceId.LaunchBeam("critical");
        		}
        		else
        		{
        			currentFaceId.LaunchBeam("good");
        		}
        		m_Cube.transform.GetComponent<Animator>().SetTrigger("valid");
    	        Camera.main.GetComponent<SoundControl>().playWinFX();
        	}
        	else
        	{
        	    currentFaceId.LaunchBeam("wrong");
                Camera.main.GetComponent<ScreenShake>().StartCoroutine("Shake");
                m_BackgroundCam.GetComponent<ScreenShake>().StartCoroutine("Shake");
    	        Camera.main.GetComponent<SoundControl>().playFailFX();
                m_PlayerInfos.LostALife();
        	}
        	
        	// Marks the piece inactive, moves it back to the spawn point and adds it to the
        	// spawner's m_Instances list for reuse.
        	m_CurrentState = "inactive";
        	transform.position = m_SpawnPoint.position;
        	transform.parent.GetComponent<SpawnControl>().m_Instances.Add(transform);
        }
        
        protected IEnumerator MoveTo(Vector3 origin, Vector3 destination)
        {
        	// The move lasts 0.2 × 0.4 = 0.08 of a tick (0.08 s with a 1 s tick), eased by
        	// mvmtCurve, and ends snapped to the destination.
        	float interval = 0.4f * m_TickScript.m_IntervalTick;
        	float timeStartedMove = Time.time;
        	while (Time.time < timeStartedMove + 0.2f * interval)
        	{
        		transform.position = Vector3.Lerp(origin,destination,mvmtCurve.Evaluate((Time.time - timeStartedMove) / (0.2f * interval)));
        		yield return null;
        	}
    		transform.position = destination;
        }
   }
}
