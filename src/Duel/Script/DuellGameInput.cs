/*
 * Each frame, checks for a first touch in its Began phase, raycasts from the camera into 2D
 * physics and routes the hit. A SaberController goes to OnTouch subscribers, and a cuttable item
 * is split at once from the right.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CalveNor.TalviDex.Duell
{
    public class DuellGameInput : MonoBehaviour
    {
        #region Public variables

        /// <summary>
        /// Static, so subscribers attach without a reference to this component; the
        /// null-conditional invoke skips the call when none are attached.
        /// </summary>
        public static Action<ITouchable> OnTouch;

        #endregion

        #region Editor variables

        [SerializeField]
        private Camera _camera;

        #endregion

        #region Unity methods

        private void Update()
        {
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // The ray is built from Input.mousePosition. A component that is a SaberController
                // goes to OnTouch even if it is also cuttable, and any other touchable is ignored.
                Ray ray = _camera.ScreenPointToRay(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                RaycastHit2D raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction);
                if (raycastHit2D.collider)
                {
                    if(raycastHit2D.collider.TryGetComponent<ITouchable>(out ITouchable component))
                    {
                        if(component is SaberController)
                        {
                            OnTouch?.Invoke(component);
                        }
                        else if(component is ICuttableItem)
                        {
                            CutItem(component as ICuttableItem);
                        }
                    }
                }
            }
        }

        #endregion

        void CutItem(ICuttableItem cuttableTouchItem)
        {
            cuttableTouchItem.CutByBladeFromRightDirection();
        }
    }
}
