/*
 * Pans a camera sideways along a street. Mouse or first-touch input turns the pointer's movement
 * each frame into a world-space offset stored in MoveX. Update adds MoveX to x, clamps x between
 * MinWidth and MaxWidth, and decays MoveX to give a gliding stop. GotoTarget eases x toward a
 * point in a coroutine, and Update applies no drag while isMoving is set. TouchUpdate is not
 * called from Update, so whatever calls it each frame drives the input.
 */
using UnityEngine;

public class StreetCamera : MonoBehaviour
{
    float MinWidth;
    float MaxWidth=12;
    public bool isTouchMove = true;
    public void SetMaxWidth(float width)
    {
        // The camera centre stops half a screen from each end, so a street 30 wide viewed by a
        // screen 10 wide gives MaxWidth 25, and Start sets MinWidth to 5.
        MaxWidth = width-ViewInfo.ScreenWorldSize.x/2f;
    }

    private void Start()
    {
        MinWidth = ViewInfo.ScreenWorldSize.x/2f;
        Vector3 pos = transform.position;
        pos.y = ViewInfo.ScreenWorldSize.y/2f;
        transform.position = pos;
    }
    Vector2 MouseBtnPos;
    float MoveX = 0;
    public void CurrentPos(Vector2 pos)
    {
        MouseBtnPos = pos;
        MoveX = 0;
    }
    public void CancelMoveDrag()
    {
        MoveX = 0;
    }
    public void MoveCam(Vector2 PevMousePos, Vector2 NowMousePos)
    {
        Camera cam = GetComponent<Camera>();
        Vector3 Start = cam.ScreenToWorldPoint(PevMousePos);
        Vector3 End = cam.ScreenToWorldPoint(NowMousePos);
        // Taking Start minus End moves the camera opposite to the drag, which keeps the grabbed
        // world point under the pointer.
        MoveX = Start.x - End.x;
    }
    public void TouchUpdate()
    {
        if (isTouchMove == false)
        {
            return;
        }
        if (ViewTouch.isMobile)
        {
            Mobile_Touch();
        }
        else
        {
            PC_Touch();
        }
    }
    void PC_Touch()
    {
        if (Input.GetMouseButtonDown(0))
            MouseBtnPos = Input.mousePosition;
        if (Input.GetMouseButton(0))
        {
            MoveCam(MouseBtnPos, Input.mousePosition);
        }
        // The pointer position is stored every frame, so each frame's delta covers one frame only.
        MouseBtnPos = Input.mousePosition;
    }
    void Mobile_Touch()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
                MouseBtnPos = touch.position;
            MoveCam(MouseBtnPos, touch.position);
            MouseBtnPos = touch.position;
        }
    }
    bool isMoving = false;
    public void GotoTarget(Vector3 target)
    {
        // Stopping earlier coroutines means an unfinished glide cannot fight the new one.
        StopAllCoroutines();
        if (target.x < 8)
        {
            target.x = 8;
        }
        StartCoroutine(DoGotoTarget(target));
    }
    System.Collections.IEnumerator DoGotoTarget(Vector3 target)
    {
        isMoving = true;
        while (true)
        {
            Vector3 pos = transform.position;
            // A factor of deltaTime times 10 closes about 17% of the gap per frame at 60 fps, so
            // the motion slows as it nears the target.
            pos.x = Mathf.Lerp(pos.x, target.x, Time.deltaTime * 10);
            transform.position = pos;
            // Touching either bound ends the glide where it is, without snapping to the target.
            if (pos.x >= MaxWidth || pos.x <= MinWidth) break;
            if (Mathf.Abs(target.x - transform.position.x) < 0.01f)
            {
                pos.x = target.x;
                transform.position = pos;
                break;
            }

            yield return 0;
        }
        MoveX = 0;
        isMoving = false;
    }
    void Update()
    {
        if (isMoving)
        {
            return;
        }
        Vector3 pos = transform.position + Vector3.right * MoveX;
        pos.x = Mathf.Clamp(pos.x, MinWidth, MaxWidth);
        transform.position = pos;
        // At 60 fps MoveX is multiplied by about 0.967 each frame, which halves it in roughly 20
        // frames.
        MoveX *= (1 - Time.deltaTime * 2);
    }
}
