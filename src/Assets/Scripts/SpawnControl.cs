using UnityEngine;
using System.Collections.Generic;  //Impotant : permet de pouvoir utlisr le type List

namespace Garmeria
{
	public class SpawnControl : MonoBehaviour {

	    public List<Transform> m_Instances = new List<Transform>();  //Une variable qui expose une List de type Transform

		// Use this for initialization
		protected void Start ()
		{
		    // Only children tagged "shape" are kept, in hierarchy order.
		    foreach (Transform child in transform)   //Pour tout les enfants de ce GameObject:
		    {
		        if(child.tag == "shape")   
                    m_Instances.Add(child);   //On ajoute cette transform à la liste m_instances (à la fin)
		    }
		}
	    /// <summary>
	    /// Hands the type to the first listed instance and then drops it from the list. Once the
	    /// list is empty, calls do nothing.
	    /// </summary>
	    public void Spawn(string type)
	    {
	        if (m_Instances.Count > 0)
	        {
	            m_Instances[0].GetComponent<FormScript>().m_Shape = type;
                m_Instances[0].GetComponent<FormScript>().m_CurrentState = "spawn";
                m_Instances.RemoveAt(0);   //On supprime la transform à la position zero de la liste
	        }
	    }
	}
}
