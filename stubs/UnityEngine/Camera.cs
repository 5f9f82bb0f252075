// Stand-in for Unity's Camera and Ray: screen and world points coincide, so the camera only keeps
// its orthographic size.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The first active, enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && go.tag == "MainCamera" && cam.isActiveAndEnabled)
                        return cam;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(pos, new Vector3(0f, 0f, 1f));
        }
    }
}
