// Stand-in for Unity's UnityEngine.Camera (Unity engine): screen/viewport/world conversions for a fixed screen size, no rendering.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        bool m_AspectSet;
        float m_Aspect;

        public Camera() { }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width);
        public int pixelHeight => targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height);
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight);

        public float aspect
        {
            get => m_AspectSet ? m_Aspect : (pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight);
            set { m_Aspect = value; m_AspectSet = true; }
        }

        public void ResetAspect() { m_AspectSet = false; }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Registry.Components<Camera>(false))
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }


        public static Camera[] allCameras
        {
            get
            {
                System.Collections.Generic.List<Camera> list = new System.Collections.Generic.List<Camera>();
                foreach (Camera c in Registry.Components<Camera>(false))
                    if (c.enabled) list.Add(c);
                return list.ToArray();
            }
        }


        /// <summary>
        /// Does nothing: no pixels are drawn and targetTexture is never written, whereas Unity
        /// renders the camera's view once.
        /// </summary>
        public void Render() { }

        // ---- conversions: camera space is the camera transform's local space without scale (looking along +z) ----
        Vector3 CameraToWorld(Vector3 local) => transform.position + transform.rotation * local;
        Vector3 WorldToCamera(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);

        float HalfHeightAt(float z) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z);
            float hw = hh * aspect;
            return CameraToWorld(new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = WorldToCamera(position);
            float hh = HalfHeightAt(local.z);
            float hw = hh * aspect;
            if (hh == 0f || hw == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / hw * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3(pr.width == 0 ? 0f : (position.x - pr.x) / pr.width, pr.height == 0 ? 0f : (position.y - pr.y) / pr.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(origin, transform.rotation * Vector3.forward);
            }
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
