using System;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

namespace Garmeria
{
	public class TitleCube : MonoBehaviour {

		protected bool rotate = false;
		public float timeRotate = 0.2f;//time take to rotate around axis
		protected float timeStartRotate = -10;//Time when the rotaion begin (in second)

		// Update is called once per frame
		protected void Update () {
	        // Only a single-finger touch, on its first frame, can start a turn. The ray is tested
	        // against this object's collider up to 100 units.
	        if (Input.touchCount == 1)
	        {
	            if (Input.GetTouch(0).phase == TouchPhase.Began)
	            {
	                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

	                RaycastHit hit;
	                if (GetComponent<Collider>() && GetComponent<Collider>().Raycast(ray, out hit, 100f))
	                {
	                    OnMouseDownCustom();
	                }
	            }
	        }
		}

	    protected void OnMouseDownCustom()
		{
			if(!rotate)//Start rotate only it player is not rotating already
			{
				// The integer range excludes 5, so 0 matches no case and one tap in five does
				// nothing.
				switch(UnityEngine.Random.Range(0,5)){
				case 1:
					StartCoroutine(goRotate(Vector3.up, 1));
					break;
				case 2:
					StartCoroutine(goRotate(Vector3.up, -1));
					break;
				case 3:
					StartCoroutine(goRotate(Vector3.left, 1));
					break;
				case 4:
					StartCoroutine(goRotate(Vector3.left, -1));
					break;
				}


			}
		}

		protected IEnumerator goRotate(Vector3 axis, float direction) //1 = droite, -1 = gauche
		{
			rotate = true;
			timeStartRotate = Time.time;
			float lastRotation = 0;
			
			Quaternion iniRotation = transform.rotation;//Save the initial rotation
			
			while(Time.time < timeStartRotate + timeRotate)//While durring the rotate time
			{
				// Each frame rotates by the target angle for the elapsed fraction minus the angle
				// already applied. For example, with 0.2 s, at 0.1 s the target is 45°.
				transform.Rotate(axis, (direction*90)*((Time.time-timeStartRotate)/timeRotate) - lastRotation);//compute the rotatation at the frame rate, and apply it to the object
				lastRotation = (direction*90)*((Time.time-timeStartRotate)/timeRotate);//save the angle rotated for the newt frame
				yield return null;
			}
			
			transform.rotation = iniRotation;//Replace the object in thr initial position (sometimes the previous rotation is buggy)
			// The object always ends exactly 90° from the saved rotation, whatever the frame steps
			// added up to.
			transform.Rotate(axis, direction*90);//rotate the object

			rotate = false;//The object is no more rotating
		}
	}
}
