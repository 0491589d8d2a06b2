/*
 * Turns pointer input on this camera into level selection and panning. Each frame, a ray from the
 * pointer that hits a LevelButton when the button is released calls that button's OnClick, and
 * then the first touch pans the camera's parent across the parent's right and forward axes. The
 * notClick flag links the two: a drag that pushes the target more than 0.2 units from the current
 * position marks the gesture as a pan, and the release of that gesture is not taken as a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class CameraUI : MonoBehaviour
{
    public Camera cameraUI;
    void Start()
    {
        cameraUI = GetComponent<Camera>();
    }
    Vector3 cv;
    void Update()
    {
        RaycastHit hit;
        Ray ray = cameraUI.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            // Releases over UI elements are skipped, so pressing a UI button does not also select
            // a level behind it.
            if (Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                LevelButton lb = hit.collider.GetComponent<LevelButton>();
                if (lb != null && !notClick)
                {
                    lb.OnClick();
                }
                    
            }
        }
        // moveSpeed receives Time.deltaTime, so SmoothDamp's smooth time becomes deltaTime squared
        // and the parent follows the target almost at once.
        _TouchMoveMobile(transform.parent, Time.deltaTime);
    }
    void _TouchMove(Transform objectMove,float moveSpeed)
    {
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            current_position = objectMove.position;
            _firstTouch = Input.mousePosition;
            notClick = false;
        }
        if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            Vector2 offset = Input.mousePosition - _firstTouch;

            Vector3 target = current_position - transform.parent.forward * offset.y * Time.fixedDeltaTime * 3F
                                            - transform.parent.right * offset.x * Time.fixedDeltaTime * 3F;
            if (Vector3.Distance(objectMove.position, target) > 0.2f)
            {
                notClick = true;
            }
            objectMove.position = Vector3.SmoothDamp(objectMove.position, target, ref cv, Time.deltaTime * moveSpeed);
        }
    }
    Vector3 _firstTouch = Vector3.zero;
    Vector3 current_position = Vector3.zero;
    bool notClick = false;
    void _TouchMoveMobile(Transform objectMove, float moveSpeed)
    {
        if (Input.touchCount > 0)
        {
            // Only the touch with finger id 0 pans; if that finger lifts while another finger
            // stays down, panning stops.
            if (Input.GetTouch(0).fingerId != 0) return;
            if (Input.GetTouch(0).phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                current_position = objectMove.position;
                _firstTouch = Input.GetTouch(0).position;
                notClick = false;
            }
            // The UI-pointer check applies to both Stationary and Moved, so a touch that began over
            // UI never pans from the previous gesture's start.
            if ((Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved) && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                Vector2 offset = Input.GetTouch(0).position - (Vector2)_firstTouch;
                // The target is offset from the position at touch start, not from the current one:
                // e.g. with fixedDeltaTime at 0.02, a 100-pixel drag to the right gives 100 × 0.02
                // × 3 = 6 units toward the parent's left.
                Vector3 target = current_position - transform.parent.forward * offset.y * Time.fixedDeltaTime * 3F
                                                - transform.parent.right * offset.x * Time.fixedDeltaTime * 3F;
                if (Vector3.Distance(objectMove.position, target) > 0.2f)
                {
                    notClick = true;
                }
                objectMove.position = Vector3.SmoothDamp(objectMove.position, target, ref cv, Time.deltaTime * moveSpeed);
            }
        }
    }
}
