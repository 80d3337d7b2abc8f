using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Graphic raycaster that only reports hits while the left mouse button is held or released.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class SimpleRaycaster : BaseRaycaster
{
    /// <summary>
    /// All stands for TwoD and ThreeD together; the checks below compare by equality.
    /// </summary>
    public enum BlockingObjects
    {
        None = 0,
        TwoD = 1,
        ThreeD = 2,
        All = 3,
    }

    [SerializeField]
    protected LayerMask m_BlockingMask = (LayerMask)(-1);
    public BlockingObjects blockingObjects;

    protected const int kNoEventMaskSet = -1;

    [NonSerialized]
    private List<GameObject> m_RaycastResults = new List<GameObject>();

    [NonSerialized]
    static readonly List<Graphic> s_SortedGraphics = new List<Graphic>();
    public bool ignoreReversedGraphics = true;

    protected SimpleRaycaster()
    {
    }

    public override int renderOrderPriority
    {
        get
        {
            // We need to return the canvas's renderOrder here so that the EventSystem can compare
            // the canvases and eventDatas to determine which should receive the event.
            return canvas.renderOrder;
        }
    }

    public override int sortOrderPriority
    {
        get
        {
            // We need to return the canvas's sortingOrder here so that the EventSystem can compare
            // the canvases and eventDatas to determine which should receive the event.
            return canvas.sortingOrder;
        }
    }

    private Canvas m_Canvas;
    private Canvas canvas
    {
        get
        {
            if (m_Canvas != null)
                return m_Canvas;

            m_Canvas = GetComponent<Canvas>();
            return m_Canvas;
        }
    }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        // Hover and other buttons give no hits, so only a left-button press or release reaches the
        // UI.
        if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
            return;
        

        if (canvas == null)
            return;

        Vector2 pointerPosition;
        // Without a camera the screen position is scaled to 0..1, e.g. x 540 on a 1080-wide screen
        // gives 0.5.
        if (eventCamera == null)
            pointerPosition = new Vector2(eventData.position.x / Screen.width, eventData.position.y / Screen.height);
        else
            // Convert to view space
            pointerPosition = (Vector2)eventCamera.ScreenToViewportPoint(eventData.position);

        // If it's outside the camera's viewport, do nothing
        if (pointerPosition.x < 0f || pointerPosition.x > 1f || pointerPosition.y < 0f || pointerPosition.y > 1f)
            return;

        // Stays at MaxValue for overlay canvases or None, so nothing is blocked then.
        float hitDistance = float.MaxValue;

        if (canvas.renderMode != RenderMode.ScreenSpaceOverlay && blockingObjects != BlockingObjects.None)
        {
            Ray ray = eventCamera.ScreenPointToRay(eventData.position);

            // The ray spans the clip range, so only blockers within that depth count.
            float distanceToClipPlane = eventCamera.farClipPlane - eventCamera.nearClipPlane;

            if (blockingObjects == BlockingObjects.ThreeD || blockingObjects == BlockingObjects.All)
            {
                var hits = Physics.RaycastAll(ray, distanceToClipPlane, m_BlockingMask);
                if (hits.Length > 0 && hits[0].distance < hitDistance)
                {
                    // Only the first entry of the result array sets the blocking distance.
                    hitDistance = hits[0].distance;
                }
            }

            if (blockingObjects == BlockingObjects.TwoD || blockingObjects == BlockingObjects.All)
            {
                var hits = Physics2D.GetRayIntersectionAll(ray, distanceToClipPlane, m_BlockingMask);

                // fraction is a share of the ray length, e.g. 0.25 on a 100-unit ray is 25 units.
                if (hits.Length > 0 && hits[0].fraction * distanceToClipPlane < hitDistance)
                {
                    hitDistance = hits[0].fraction * distanceToClipPlane;
                }
            }
        }

        m_RaycastResults.Clear();
        
        Raycast(canvas, eventCamera, eventData.position, m_RaycastResults);
        
        for (var i = 0; i < m_RaycastResults.Count; i++)
        {
            var go = m_RaycastResults[i];

            bool validHit = true;
            // Graphics turned away from the camera, or from the screen when there is no camera,
            // are dropped.
            if (ignoreReversedGraphics)
            {
                if (eventCamera == null)
                {
                    // If we dont have a camera we know that we should always be facing forward
                    var dir = go.transform.rotation * Vector3.forward;
                    validHit = Vector3.Dot(Vector3.forward, dir) > 0;
                }
                else
                {
                    // If we have a camera compare the direction against the cameras forward.
                    var cameraFoward = eventCamera.transform.rotation * Vector3.forward;
                    var dir = go.transform.rotation * Vector3.forward;
                    validHit = Vector3.Dot(cameraFoward, dir) > 0;
                }
            }

            if (validHit)
            {
                float dist = 0;
                if (canvas.renderMode != RenderMode.ScreenSpaceOverlay)
                {
                    // The distance is to the canvas and is the same for every graphic, so a
                    // blocker nearer than the canvas hides all of them.
                    dist = Vector3.Distance(eventCamera.transform.position, canvas.transform.position);
                }

                if (dist >= hitDistance)
                    continue;

                // index follows the order of appending, so the topmost graphic comes first.
                var castResult = new RaycastResult
                {
                    gameObject = go,
                    module = this,
                    distance = dist,
                    index = resultAppendList.Count
                };

                resultAppendList.Add(castResult);
            }
        }
    }

    public override Camera eventCamera
    {
        get
        {
            // Null for overlay, or for screen-space camera mode with no camera set; other modes
            // fall back to Camera.main.
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay || (canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null))
                return null;

            return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
        }
    }

    /// <summary>
    /// Perform a raycast using the worldSpacePosition and screenSpacePosition provided.
    /// </summary>
    /// <param name="canvas">Current canvas.</param>
    /// <param name="eventCamera">Camera used.</param>
    /// <param name="pointerPosition">PointerPosition.</param>
    /// <param name="results">RaycastResults.</param>
    static void Raycast(Canvas canvas, Camera eventCamera, Vector2 pointerPosition, List<GameObject> results)
    {
        IList<Graphic> foundGraphics = GraphicRegistry.GetGraphicsForCanvas(canvas);
        // One shared list is reused on every call, so this is not reentrant.
        s_SortedGraphics.Clear();
        for (int i = 0; i < foundGraphics.Count; ++i)
        {
            Graphic graphic = foundGraphics[i];

            // -1 means it hasn't been processed by the canvas, which means it isn't actually drawn
            if (!graphic.raycastTarget ||  !graphic.gameObject.activeInHierarchy || graphic.depth == -1)
                continue; // 如果沒開 檢測機制 || 沒開啟  || 不可被點擊

            if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, pointerPosition, eventCamera))
                continue; // 滑鼠沒有對到物件

            // 檢測核心
            if (graphic.Raycast(pointerPosition, eventCamera))
            {
                s_SortedGraphics.Add(graphic);
            }
        }

        // Highest depth first, so the graphic drawn on top leads the results.
        s_SortedGraphics.Sort((g1, g2) => g2.depth.CompareTo(g1.depth)); // 用深度排序後 把點擊到的物件加進receiver

        for (int i = 0; i < s_SortedGraphics.Count; ++i)
        {
            results.Add(s_SortedGraphics[i].gameObject);
        }
    }
}
