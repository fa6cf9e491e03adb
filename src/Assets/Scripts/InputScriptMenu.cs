/*
 * Menu variant of the cube input. After each turn, instead of updating a face table, it fires the
 * particles on cubeRight when TargetTransform's forward vector equals Vector3.left.
 */
using UnityEngine;

namespace Garmeria
{
    public class InputScriptMenu : InputScript
    {
        public Transform cubeRight;
        public Transform cubeLeft;
        public Transform cubeDown;
        
        protected override void CustomAfterRotation()
        {
            if (TargetTransform.forward == Vector3.left)
            {
                cubeRight.GetComponent<TriggerParticles>().launch();
            }
        }
    }
}
