// Stand-in for the Unity engine's camera and physics: an orthographic camera and box colliders
// (a size around their position) tested against rays. Plain C#, not Unity's code.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject found = Player.s_Objects.Find(obj => obj.tag == "MainCamera" && obj.GetComponent<Camera>());
                return found ? found.GetComponent<Camera>() : null;
            }
        }

        protected float PixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

        /// <summary>
        /// Unity's version takes a Vector3 and can be perspective. Here the ray always runs along
        /// the camera's forward, as for an orthographic camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector2 position)
        {
            Vector3 offset = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0f) * (1f / PixelsPerUnit);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x * PixelsPerUnit, Screen.height / 2f + local.y * PixelsPerUnit, local.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public class Collider : Component
    {
        /// <summary>
        /// Unity's Collider base has no size; every collider here is an unrotated box centred on
        /// its position.
        /// </summary>
        public Vector3 size = Vector3.one;

        // A ray that starts inside the box does not hit it.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            Vector3 center = transform.position;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; ++i)
            {
                float a = (center[i] - size[i] / 2f - ray.origin[i]) / ray.direction[i];
                float b = (center[i] + size[i] / 2f - ray.origin[i]) / ray.direction[i];
                near = MathF.Max(near, MathF.Min(a, b));
                far = MathF.Min(far, MathF.Max(a, b));
            }
            hitInfo = new RaycastHit { distance = near };
            return near >= 0f && near <= far && near <= maxDistance;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Player.Raycast(new Ray(origin, direction), maxDistance);
        }
    }
}
