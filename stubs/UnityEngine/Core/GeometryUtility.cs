// Stand-in for Unity's UnityEngine.GeometryUtility (Unity engine): the camera's frustum planes from its transform and lens, plain math.
namespace UnityEngine
{
    public static class GeometryUtility
    {
        // Unity's order: left, right, bottom, top, near, far; every normal points inside the frustum.
        public static void CalculateFrustumPlanes(Camera camera, Plane[] planes)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, f = t.forward, u = t.up, r = t.right;
            if (camera.orthographic)
            {
                float halfH = camera.orthographicSize, halfW = halfH * camera.aspect;
                planes[0] = new Plane(r, p - r * halfW);
                planes[1] = new Plane(-r, p + r * halfW);
                planes[2] = new Plane(u, p - u * halfH);
                planes[3] = new Plane(-u, p + u * halfH);
            }
            else
            {
                float halfH = Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad * 0.5f), halfW = halfH * camera.aspect;
                planes[0] = new Plane(Vector3.Cross(u, f - r * halfW), p);
                planes[1] = new Plane(Vector3.Cross(f + r * halfW, u), p);
                planes[2] = new Plane(Vector3.Cross(f - u * halfH, r), p);
                planes[3] = new Plane(Vector3.Cross(r, f + u * halfH), p);
            }
            planes[4] = new Plane(f, p + f * camera.nearClipPlane);
            planes[5] = new Plane(-f, p + f * camera.farClipPlane);
        }
    }
}
