// Stand-in for Unity's physics (Rigidbody, colliders, raycasts) and Camera: plain boxes, velocities and no gravity.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            Vector3 force = new Vector3(x, y, z);
            // This stub ignores mass, so Force acts like Acceleration and Impulse like
            // VelocityChange; Unity divides Force and Impulse by the body's mass.
            velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
        }
    }

    public class Rigidbody2D : Component
    {
        internal Vector2 velocity;

        public void AddForce(Vector2 force) { velocity = (Vector3)velocity + (Vector3)force * Time.fixedDeltaTime; }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Host.live.ToArray())
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy) continue;
                Vector3 scale = go.transform.localScale;
                Vector3 centre = go.transform.position + new Vector3(box.center.x * scale.x, box.center.y * scale.y, box.center.z * scale.z);
                Vector3 half = new Vector3(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y), Math.Abs(box.size.z * scale.z)) / 2;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { centre.x - half.x, centre.y - half.y, centre.z - half.z }, hi = { centre.x + half.x, centre.y + half.y, centre.z + half.z };
                float enter = 0, exit = float.MaxValue;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) enter = float.MaxValue;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                // In this stub a ray that starts inside a box hits it at distance 0, and boxes are
                // taken as unrotated; Unity's Raycast skips colliders that contain the origin and
                // takes rotation into account.
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic }

    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.live)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && cam != null && cam.enabled && go.activeInHierarchy) return cam;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = (pos.x / Screen.width - 0.5f) * 2f * orthographicSize * Screen.width / Screen.height;
            float y = (pos.y / Screen.height - 0.5f) * 2f * orthographicSize;
            // In this stub the ray always points along world forward, whatever the camera's
            // rotation or projection.
            return new Ray(transform.position + new Vector3(x, y, 0), Vector3.forward);
        }
    }
}
