/*
 * Measures a placeholder child named WebViewClientRect, turns its bounds into screen pixels, and
 * then creates a WebViewObject placed and sized from those values before loading the URL. The
 * object created in OpenWebView is the one that Close later closes.
 */
using System;
using UnityEngine;

namespace CalveNor.Shared.Views
{
    public class WebViewHelper
    {
        private GameObject webViewGameObject;
        private WebViewObject webViewObject;

        internal void OpenWebView(RectTransform contentRectTransform, string url)
        {
            var clientRect =
                (RectTransform)contentRectTransform.Find("WebViewClientRect");
            // The placeholder is active only while its bounds are measured and is hidden again
            // right after.
            clientRect.gameObject.SetActive(true);

            var clientBounds = GetRectTransformBounds(Camera.main, clientRect);

            clientRect.gameObject.SetActive(false);

            // These are world-space sizes, which are later passed as the web view's scale.
            var width = clientBounds.max.x - clientBounds.min.x;
            var height = clientBounds.max.y - clientBounds.min.y;

            // These convert the bounds corners to pixel coordinates through GetPosition.
            var p2 = GetPosition(Camera.main, clientBounds.min);
            var p3 = GetPosition(Camera.main, clientBounds.max);

            this.webViewGameObject = new GameObject();
            this.webViewGameObject.SetActive(true);

            this.webViewObject = this.webViewGameObject.AddComponent<WebViewObject>();
            this.webViewObject.Init(cb: msg => { },
                ld: msg => { },
                hooked: msg => { });
            this.webViewObject.SetVisibility(true);

            // The x value is half of the screen width left after subtracting the pixel width. For
            // example, with a 1080-pixel screen and an 800-pixel-wide rect, it is 0.5 * (1080 -
            // 800) = 140.
            this.webViewObject.SetCenterPositionWithScale(new Vector2(0.5f * (Screen.width + p2.x - p3.x),
                    0.5f * (Screen.height - Math.Abs(p3.y - p2.y))),
                new Vector2(width, height));
            this.webViewObject.LoadURL(url);

            // On a root object this moves it to the front of the scene's root list.
            this.webViewObject.transform.SetAsFirstSibling();
        }

        internal void Close()
        {
            // Does nothing if OpenWebView has not run yet.
            if (this.webViewObject != null)
            {
                this.webViewObject.Close();
            }
        }

        private Bounds GetRectTransformBounds(Camera camera, RectTransform transform)
        {
            var rect = transform.rect;
            var a = transform.position;
            var anchorDifference = transform.anchorMax - transform.anchorMin;

            // With stretched anchors (difference 1) the viewport point is (0.5, 0.5); with equal
            // anchors it is 0.5 + (-0.5 * 0.5) = 0.25 on each axis. The resulting world point is
            // then doubled.
            var b = camera.ViewportToWorldPoint(new Vector3(1, 1) * 0.5f +
                                                Vector3.Scale(new Vector2(anchorDifference.x - 1, anchorDifference.y - 1) * 0.5f,
                                                    new Vector3(1, 1) * 0.5f)) * 2;

            var bounds = new Bounds();
            bounds.center = a + new Vector3(0.5f * (rect.width * transform.localScale.x), 0.5f * (rect.height * transform.localScale.y));
            bounds.size = rect.size;
            bounds.size = Vector3.Scale(bounds.size, transform.localScale);

            // Scales the size per axis by the x and y of the world point computed above.
            bounds.size = new Vector3(b.x * bounds.size.x, b.y * bounds.size.y);

            return bounds;
        }

        private Vector3 GetPosition(Camera camera, Vector3 position)
        {
            var pos = camera.WorldToViewportPoint(position);

            // The viewport z is also multiplied by Screen.height.
            return new Vector3(pos.x * Screen.width, pos.y * Screen.height, pos.z * Screen.height);
        }
    }
}
