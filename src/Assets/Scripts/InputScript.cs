/*
 * Turns the cube by 90° per swipe or arrow key. InputHandling polls every frame; a qualifying
 * input rotates TargetTransform to the goal at once, UpdateRotation animates this transform toward
 * it along rotationCurve, and CustomAfterRotation reports the turn to CubeFaceTable. No input is
 * read while a turn plays, and other scripts pause and resume the loop by its string name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garmeria
{
    public class InputScript : MonoBehaviour
    {
        /// <summary>
        /// Holds the goal orientation; it is rotated at once, and this transform catches up to it.
        /// </summary>
        public Transform TargetTransform;

        public float timeRotation = 0.1f;
        public AnimationCurve rotationCurve;

        /// <summary>
        /// Set together for each input. The axis is Vector3.up for left/right and Vector3.right for
        /// up/down, and the coefficient gives the sign of the 90° turn.
        /// </summary>
        protected float CoefRotation;
        protected Vector3 DirectionRotation;

        protected Vector2 DeltaPositionMoved;
        /// <summary>
        /// Limits a drag to one rotation; cleared on any frame where the first touch is not in the
        /// Moved phase.
        /// </summary>
        protected bool m_AlreadyMoved;


        protected float m_StartRotationTime = -100.0f;

        protected float m_HorizontalDragThreshold;
        protected float m_VerticalDragThreshold;


        // Use this for initialization
        protected void Start()
        {
            // Integer pixel division, so a 1080×1920 screen gives thresholds of 21 and 19 pixels,
            // compared against a single frame's touch delta.
            m_HorizontalDragThreshold = Screen.width / 50;
            m_VerticalDragThreshold = Screen.height / 100;
            StartCoroutine("InputHandling");
        }

        protected IEnumerator InputHandling()
        {
            for (;;)
            {
                // With no touch a default Touch is used; its phase is not Moved, so it takes the
                // reset branch.
                Touch firstTouch = Input.touchCount > 0 ? Input.GetTouch(0) : new Touch();

                bool isHorizontalMove = false;
                bool deltaIsPositive = false;
                bool hasEnoughAmplitude = false;

                if (firstTouch.phase == TouchPhase.Moved)
                {
                    DeltaPositionMoved = firstTouch.deltaPosition;
                    // The larger delta component picks the axis: (−30, 5) is a horizontal move to
                    // the left and passes a 21-pixel threshold.
                    isHorizontalMove = Mathf.Abs(DeltaPositionMoved.x) > Mathf.Abs(DeltaPositionMoved.y);
                    deltaIsPositive = isHorizontalMove ? DeltaPositionMoved.x > 0.0f : DeltaPositionMoved.y > 0.0f;
                    hasEnoughAmplitude = isHorizontalMove ? Mathf.Abs(DeltaPositionMoved.x) > m_HorizontalDragThreshold : Mathf.Abs(DeltaPositionMoved.y) > m_VerticalDragThreshold;
                }
                else
                {
                    m_AlreadyMoved = false;
                    DeltaPositionMoved = new Vector2();
                }

                // COMMONS
                if (hasEnoughAmplitude || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
                {
                    if (!m_AlreadyMoved)
                    {
                        m_AlreadyMoved = true;
                        // Keys take priority over the swipe. The resulting pairs are left → (up,
                        // +1), right → (up, −1), up → (right, +1), down → (right, −1).
                        DirectionRotation = Input.GetKeyDown(KeyCode.LeftArrow) || (isHorizontalMove && !deltaIsPositive) ? Vector3.up : Input.GetKeyDown(KeyCode.RightArrow) || (isHorizontalMove && deltaIsPositive) ? Vector3.up : Vector3.right;
                        CoefRotation = Input.GetKeyDown(KeyCode.LeftArrow) || (isHorizontalMove && !deltaIsPositive) ? 1.0f : Input.GetKeyDown(KeyCode.UpArrow) || (!isHorizontalMove && deltaIsPositive) ? 1.0f : -1.0f;
                        m_StartRotationTime = Time.time;

                        // TargetTransform jumps the full 90° immediately.
                        TargetTransform.Rotate(DirectionRotation, CoefRotation * 90.0f, Space.World);
                        // Yielding on the started coroutine waits until the animation ends, so no
                        // new input is read during it.
                        yield return StartCoroutine("UpdateRotation");
                        CustomAfterRotation();
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Applies the curve in per-frame increments of 90° × (curve(t) − curve(previous t)), which
        /// add up to 90° × curve(last sampled t). The final snap to TargetTransform covers whatever
        /// the last frame left over.
        /// </summary>
        protected IEnumerator UpdateRotation()
        {
            var previousDeltaEvaluate = 0.0f;
            while (Time.time - m_StartRotationTime < timeRotation)
            {
                float deltaEvaluate = rotationCurve.Evaluate((Time.time - m_StartRotationTime) * (1.0f / timeRotation));
                transform.Rotate(DirectionRotation, CoefRotation * 90.0f * (deltaEvaluate - previousDeltaEvaluate), Space.World);

                previousDeltaEvaluate = deltaEvaluate;

                yield return null;
            }
            
            transform.rotation = TargetTransform.rotation;
        }

        /// <summary>
        /// Maps the finished turn to a table update: (up, +1) → left, (up, −1) → right, (right, +1)
        /// → up, (right, −1) → down.
        /// </summary>
        protected virtual void CustomAfterRotation()
        {
            if (DirectionRotation == Vector3.up && CoefRotation == 1.0f)
            {
                transform.GetComponent<CubeFaceTable>().UpdateTable("left");
            }
            else if (DirectionRotation == Vector3.down && CoefRotation == -1.0f)
            {
                transform.GetComponent<CubeFaceTable>().UpdateTable("left");
            }
            else if (DirectionRotation == Vector3.up && CoefRotation == -1.0f)
            {
                transform.GetComponent<CubeFaceTable>().UpdateTable("right");
            }
            else if (DirectionRotation == Vector3.down && CoefRotation == 1.0f)
            {
                transform.GetComponent<CubeFaceTable>().UpdateTable("right");
            }
            else if (DirectionRotation == Vector3.right && CoefRotation == 1.0f)
            {
                transform.GetComponent<CubeFaceTable>().UpdateTable("up");
            }
            else if (DirectionRotation == Vector3.left && CoefRotation == -1.0f)
            {
                transform.GetComponent<CubeFaceTable>().UpdateTable("up");
            }
            else if (DirectionRotation == Vector3.right && CoefRotation == -1.0f)
            {
                transform.GetComponent<CubeFaceTable>().UpdateTable("down");
            }
            else if (DirectionRotation == Vector3.left && CoefRotation == 1.0f)
            {
                transform.GetComponent<CubeFaceTable>().UpdateTable("down");
            }
        }
    }
}
