// Stand-in for Unity's mouse messages (Unity engine): OnMouseDown/Drag/Up/UpAsButton to the collider under the mouse, found with the cameras' rays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only left-button OnMouseDown, OnMouseDrag, OnMouseUp and OnMouseUpAsButton are sent here,
    /// unlike Unity, which also sends OnMouseEnter, OnMouseOver and OnMouseExit to the collider
    /// under the mouse.
    /// </summary>
    internal static class MouseEvents
    {
        static GameObject s_Pressed;

        /// <summary>The GameObject of the nearest 2D or 3D collider under the mouse, through the cameras from highest depth.</summary>
        static GameObject HitUnderMouse()
        {
            List<Camera> cams = new List<Camera>(Camera.allCameras);
            cams.Sort((a, b) => b.depth.CompareTo(a.depth));
            Vector3 mouse = Input.mousePosition;
            foreach (Camera cam in cams)
            {
                if (cam.targetTexture != null || !cam.pixelRect.Contains(mouse)) continue;
                Ray ray = cam.ScreenPointToRay(mouse);
                float far = cam.farClipPlane - cam.nearClipPlane;
                int mask = cam.cullingMask & ~(1 << 2);
                GameObject best = null;
                float bestDistance = float.PositiveInfinity;
                if (Physics.Raycast(ray, out RaycastHit hit, far, mask) && hit.collider != null)
                {
                    best = hit.collider.gameObject;
                    bestDistance = hit.distance;
                }
                RaycastHit2D[] hits2D = Physics2D.GetRayIntersectionAll(ray, far, mask);
                if (hits2D.Length > 0 && hits2D[0].collider != null && hits2D[0].distance < bestDistance)
                    best = hits2D[0].collider.gameObject;
                if (best != null) return best;
            }
            return null;
        }

        static void Send(GameObject go, string message)
        {
            if (go != null) go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Called by the frame loop after the input update, before Update.</summary>
        internal static void Process()
        {
            try
            {
                if (Input.GetMouseButtonDown(0))
                {
                    s_Pressed = HitUnderMouse();
                    Send(s_Pressed, "OnMouseDown");
                }
                else if (Input.GetMouseButton(0) && s_Pressed != null)
                {
                    Send(s_Pressed, "OnMouseDrag");
                }
                if (Input.GetMouseButtonUp(0))
                {
                    GameObject pressed = s_Pressed;
                    s_Pressed = null;
                    if (pressed != null)
                    {
                        Send(pressed, "OnMouseUp");
                        if (HitUnderMouse() == pressed) Send(pressed, "OnMouseUpAsButton");
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Reset() => s_Pressed = null;
    }
}
