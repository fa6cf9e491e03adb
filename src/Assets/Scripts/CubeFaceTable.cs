/*
 * Tracks which face object sits in each of the cube's six slots and runs the scripted face
 * changes. Each slot index maps to a pivot of the helper "empty transform": slot 0 needs no turn,
 * slots 1–3 turn about world up, and slots 4–5 turn about world right. UpdateTable reshuffles the
 * slots after each player rotation. SwitchFaces and ChangeFaces pause InputHandling, turn the cube
 * through WaitingRotation to show a face, edit its shape, and turn back to the helper's identity
 * rotation. They then renumber the slots from the original order and restart the tick and input
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garmeria
{
    public class CubeFaceTable : MonoBehaviour
    {
        /// <summary>
        /// Maps slot index to face object, and each face's m_Id equals its index after every
        /// update. The slot code indexes up to 5, so six entries are expected.
        /// </summary>
        public List<Transform> m_Faces = new List<Transform>();
        protected List<Transform> m_OriginFaces = new List<Transform>();
        protected Transform m_EmptyRotate;
        protected TickScript m_TickCalcScript;
        protected InputScript m_InputScript;
        
        public ParticleSystem changeParticles;
        public float timeRotationWhenChangeFace = 0.4f;
        protected float timeStartedRotate = -10.0f;
        
        // Use this for initialization
        protected void Start()
        {
            m_EmptyRotate = GameObject.Find("empty transform").transform;
        	// Copy of the starting order, used by ResetPositionsAtIdentity once the cube is back
        	// at its rest rotation.
        	m_OriginFaces = m_Faces.ToList();
        	
        	m_TickCalcScript = GetComponent<TickScript>();
        	m_InputScript = GetComponent<InputScript>();
        }
        
        public void UpdateTable(string direction)
        {
            // concatenated holds the face list twice, and only indices 0–5 are read. Because it is
            // a copy, old slots can still be read while m_Faces is overwritten in place.
            List<Transform> concatenated = m_Faces.ToList();
            for (int i = 0; i < m_Faces.Count; ++i) concatenated.Add(m_Faces[i]);
            
            // Left cycles the four side slots: new 0 = old 1, new 1 = old 2, new 2 = old 3, new 3
            // = old 0. Slots 4 and 5 stay put, and each moved face gets its new slot as m_Id.
            if (direction == "left") {
                concatenated[1].GetComponent<CubeFaceId>().m_Id = 0;
                m_Faces[0] = concatenated[1];
                concatenated[2].GetComponent<CubeFaceId>().m_Id = 1;
                m_Faces[1] = concatenated[2];
                concatenated[3].GetComponent<CubeFaceId>().m_Id = 2;
                m_Faces[2] = concatenated[3];
                concatenated[0].GetComponent<CubeFaceId>().m_Id = 3;
                m_Faces[3] = concatenated[0];   
            } else if (direction == "right") {
                concatenated[3].GetComponent<CubeFaceId>().m_Id = 0;
                m_Faces[0] = concatenated[3];
                concatenated[0].GetComponent<CubeFaceId>().m_Id = 1;
                m_Faces[1] = concatenated[0];
                concatenated[1].GetComponent<CubeFaceId>().m_Id = 2;
                m_Faces[2] = concatenated[1];
                concatenated[2].GetComponent<CubeFaceId>().m_Id = 3;
                m_Faces[3] = concatenated[2]; 
            } else if (direction == "up") {
                concatenated[5].GetComponent<CubeFaceId>().m_Id = 0;
                m_Faces[0] = concatenated[5];
                concatenated[4].GetComponent<CubeFaceId>().m_Id = 2;
                m_Faces[2] = concatenated[4];
                concatenated[0].GetComponent<CubeFaceId>().m_Id = 4;
                m_Faces[4] = concatenated[0];
                concatenated[2].GetComponent<CubeFaceId>().m_Id = 5;
                m_Faces[5] = concatenated[2];
            } else if (direction == "down") {
                concatenated[4].GetComponent<CubeFaceId>().m_Id = 0;
                m_Faces[0] = concatenated[4];
                concatenated[5].GetComponent<CubeFaceId>().m_Id = 2;
                m_Faces[2] = concatenated[5];
                concatenated[2].GetComponent<CubeFaceId>().m_Id = 4;
                m_Faces[4] = concatenated[2];
                concatenated[0].GetComponent<CubeFaceId>().m_Id = 5;
                m_Faces[5] = concatenated[0];
            }
        }
        
    	/// <summary>
    	/// Assumes the cube is back at its rest orientation: m_Faces is rebuilt in the original
    	/// order and every face's m_Id is reset to its index.
    	/// </summary>
    	protected void ResetPositionsAtIdentity()
    	{
    		m_Faces.Clear();
    		for(int i = 0; i < m_OriginFaces.Count; ++i)
    		{
    			m_OriginFaces[i].GetComponent<CubeFaceId>().m_Id = i;
    			m_Faces.Add(m_OriginFaces[i]);
    		}
    	}
    	
    	/// <summary>
    	/// Swaps the shapes of two random faces that show different shapes, turning the cube to
    	/// display each change.
    	/// </summary>
    	public IEnumerator SwitchFaces()
    	{        
    		// InputHandling was started by name, so stopping it by name halts it. It is restarted
    		// at the end so the player cannot rotate the cube during the animation.
    		m_InputScript.StopCoroutine("InputHandling");
    		// Deciding which faces change and where
    		
    		Quaternion initialEmptyRotation = m_EmptyRotate.rotation;
    		// Integer Random.Range(0,6) returns 0 to 5. While face2 shows the same shape as face1
    		// (including face2 == face1), it steps forward and wraps, e.g. 5 → 0.
    		int face1 = Random.Range(0,6);
    		int face2 = Random.Range(0,6);
    		
    		while (m_Faces[face1].GetComponent<CubeFaceId>().m_CurrentFace == m_Faces[face2].GetComponent<CubeFaceId>().m_CurrentFace) {
    		    face2 ++;
    		    face2 %= 6;
    		}
    		
    		// Both shapes are read before any change so the two calls can swap them. The first
    		// face takes the second's old shape, and the helper is then returned to its starting
    		// rotation so the next pivot starts from the same base.
    		string previousFace1 = m_Faces[face1].GetComponent<CubeFaceId>().m_CurrentFace;
    		string previousFace2 = m_Faces[face2].GetComponent<CubeFaceId>().m_CurrentFace;
    		
    		// Performing the changes
    		yield return StartCoroutine(DoSwitchFace(
    				face1,
    				previousFace2,
    				initialEmptyRotation));
    		
    		// The second face takes the first's old shape, and the helper is left at identity for
    		// the final turn back.
    		yield return StartCoroutine(DoSwitchFace(
    				face2,
    				previousFace1,
    				Quaternion.identity));
    		
    		// Turns the cube from its last pose to the helper's identity rotation, matching the
    		// order that ResetPositionsAtIdentity rebuilds.
    		yield return StartCoroutine(WaitingRotation( transform.rotation,true));
    		
    		ResetPositionsAtIdentity();
    		
    		// Both coroutines are restarted by string name so that later StopCoroutine calls by
    		// name can find them.
    		m_TickCalcScript.StartCoroutine("TickCoroutine");
    		m_InputScript.StartCoroutine("InputHandling");
    	}
    	
    	/// <summary>
    	/// If a basic shape (circle, square or triangle) appears on more than one face, turns one
    	/// such face into its variant: circle → cross, square → star, triangle → clover, checked in
    	/// that priority. Otherwise it only restarts tick and input.
    	/// </summary>
    	public IEnumerator ChangeFaces()
    	{
    		m_InputScript.StopCoroutine("InputHandling");
    		var facePairs = new List<Transform>();
    		var circlePair = from x in m_Faces where x.GetComponent<CubeFaceId>().m_CurrentFace == "circle" select x;
    		var squarePair = from x in m_Faces where x.GetComponent<CubeFaceId>().m_CurrentFace == "square" select x;
    		var trianglePair = from x in m_Faces where x.GetComponent<CubeFaceId>().m_CurrentFace == "triangle" select x;
    		
    		// Each Count() re-runs its query against the faces' current shapes. Nothing changes
    		// those shapes before ChangeFace below, so every check here agrees.
    		if (circlePair.Count() > 1) facePairs.AddRange(circlePair);
    		if (squarePair.Count() > 1) facePairs.AddRange(squarePair);
    		if (trianglePair.Count() > 1) facePairs.AddRange(trianglePair);
    		
    		if (facePairs.Count > 0)
    		{    
        		CubeFaceId faceIdToChange = null;

        		yield return StartCoroutine(WaitingRotation( transform.rotation,true));
        		
        		// The first match in slot order wins: with circles in slots 2 and 4, slot 2
        		// becomes a cross.
        		if (circlePair.Count() > 1) {
        		    faceIdToChange = facePairs.First(x => x.GetComponent<CubeFaceId>().m_CurrentFace == "circle").GetComponent<CubeFaceId>();
        		} else if (squarePair.Count() > 1) {
        		    faceIdToChange = facePairs.First(x => x.GetComponent<CubeFaceId>().m_CurrentFace == "square").GetComponent<CubeFaceId>();
        		} else {
        		    faceIdToChange = facePairs.First(x => x.GetComponent<CubeFaceId>().m_CurrentFace == "triangle").GetComponent<CubeFaceId>();
        		}
        		
        		// Pivots the helper toward that face's slot, and the next WaitingRotation brings
        		// the face into view.
        		RotateEmptyRotateAccordingToFace( faceIdToChange.m_Id);
        		
        		yield return StartCoroutine(WaitingRotation( transform.rotation,true));
        		
        		// WaitingRotation ends before its lerp reaches 1, so the exact target rotation is
        		// set here.
        		transform.rotation = m_EmptyRotate.rotation;
        		
        		if (circlePair.Count() > 1)
        		{
        		    faceIdToChange.ChangeFace( "cross");
        		}
        		else if (squarePair.Count() > 1)
        		{
        		    faceIdToChange.ChangeFace( "star");
        		}
        		else
        		{
        		    faceIdToChange.ChangeFace( "clover");
        		}


        		changeParticles.Play();
        		
        		// With mustRotate false this is just a pause of timeRotationWhenChangeFace while
        		// the particles play.
        		yield return StartCoroutine(WaitingRotation(transform.rotation,false));
        		
        		// Sets the rest rotation, which the next WaitingRotation turns the cube back to
        		// before the slots are renumbered.
        		m_EmptyRotate.rotation = Quaternion.identity;
        		
        		yield return StartCoroutine(WaitingRotation(transform.rotation,true));
        		
        		ResetPositionsAtIdentity();		
        		
        	}
    		// Reached whether or not a face was changed.
    		m_TickCalcScript.StartCoroutine("TickCoroutine");
    		m_InputScript.StartCoroutine("InputHandling");
    	}
    	
    	/// <summary>
    	/// Lerps this transform from oldRotation toward the helper's rotation over
    	/// timeRotationWhenChangeFace seconds (0.4 s by default), reaching halfway after 0.2 s. The
    	/// loop exits before t reaches 1, so callers snap afterwards. With mustRotate false nothing
    	/// moves and it only waits.
    	/// </summary>
    	protected IEnumerator WaitingRotation( Quaternion oldRotation, bool mustRotate)
    	{
        	timeStartedRotate = Time.time;
        	while (Time.time < timeStartedRotate + timeRotationWhenChangeFace)
        	{
        	    if (mustRotate) transform.rotation = Quaternion.Lerp(oldRotation,m_EmptyRotate.rotation,(Time.time - timeStartedRotate) / timeRotationWhenChangeFace);
        		yield return null;
        	}
    	}
    	
    	/// <summary>
    	/// Turns the cube to slot faceToChange, sets that face's shape to previousFace with
    	/// particles, pauses, and then stores emptyRotationTarget on the helper for the caller's
    	/// next step.
    	/// </summary>
    	protected IEnumerator DoSwitchFace(
    			int faceToChange,
    			string previousFace,
    			Quaternion emptyRotationTarget)
    	{
    		// The start rotation is captured before the helper pivots, so the lerp runs from the
    		// cube's current pose to the new one.
    		Quaternion oldRotation = transform.rotation;
    		
    		RotateEmptyRotateAccordingToFace( faceToChange);
    		
            yield return StartCoroutine(
    				WaitingRotation(oldRotation,true));
            
            transform.rotation = m_EmptyRotate.rotation;
            
    		m_Faces[faceToChange].GetComponent<CubeFaceId>().ChangeFace( previousFace);
    		changeParticles.Play();
    		
            yield return StartCoroutine(
    				WaitingRotation(oldRotation,false));
            
            m_EmptyRotate.rotation = emptyRotationTarget;
    	}
    	
    	/// <summary>
    	/// Rotates the helper in world space, on top of its current rotation: 1 → +90° about up, 2
    	/// → 180°, 3 → −90°, 4 → −90° about right, 5 → +90°. Slot 0 and any other value leave it
    	/// unchanged.
    	/// </summary>
    	protected void RotateEmptyRotateAccordingToFace( int faceToChange)
    	{
    		// Pivoting the empty transform object to the right face
    		if (faceToChange == 1)
    		{
    			m_EmptyRotate.Rotate(Vector3.up,90f,Space.World);
    		}
    		else if (faceToChange == 2)
    		{
    			m_EmptyRotate.Rotate(Vector3.up,180f,Space.World);
    		}
    		else if (faceToChange == 3)
    		{
    			m_EmptyRotate.Rotate(Vector3.up,-90f,Space.World);
    		}
    		else if (faceToChange == 4)
    		{
    			m_EmptyRotate.Rotate(Vector3.right,-90f,Space.World);
    		}
    		else if (faceToChange == 5)
    		{
    			m_EmptyRotate.Rotate(Vector3.right,90f,Space.World);
    		}
    	}
    }
}
