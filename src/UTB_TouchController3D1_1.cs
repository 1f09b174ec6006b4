/*
 * Picks up units or the HQ under a touch or mouse press and drags them across a ground plane.
 * toDrag, isBase, stay, dragging and prevItem carry one gesture from press through moves to
 * release. A press on a "units" or "HQ" collider selects it. Moves raycast to the "plane"
 * collider, place the object's parent there and fix its height. A release either reports the
 * placement or, if nothing moved, treats it as a tap that opens the item. Input only runs while
 * UTB_Constants.isDailogue is true, and isDailogueOpen and isplane are shared through
 * UTB_Constants.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_TouchController3D1_1 : MonoBehaviour
{

    float dist;
    bool dragging = false;
    public bool stay;
    bool isBase = false;
    Vector3 offset;
    Transform toDrag;
    Transform pickedObject;
    Vector3 lastPlanePoint;

    Transform prevItem;

    public UTB_MainHud mainHud;

    public bool IsSelected;
    int index;

    void Update()
    {




        // Nothing is picked or dragged while UTB_Constants.isDailogue is false.
        if (UTB_Constants.isDailogue)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount > 0 && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(UnityEngine.Input.GetTouch(0).fingerId))
                {

                    TouchHandling();
                }

            }
            // Mouse handling runs on every platform after any touch handling, reading
            // Input.mousePosition and the mouse buttons.
            MouseHandling();
        }



    }
    void TouchHandling()
    {

        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(UnityEngine.Input.GetTouch(0).fingerId))
        {
            return;
        }



        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount != 1)
            {
                return; //Ignore multi finger touches (user is zooming and panning with 2 fingers)
            }

            //Get position of first touch
            Touch touch = Input.touches[0];
            Vector3 touchPosition = touch.position;
            Ray touchRay = Camera.main.ScreenPointToRay(touchPosition);

            if (touch.phase == TouchPhase.Began)
            {
                RaycastHit hitInfo;
                if (Physics.Raycast(touchRay, out hitInfo))
                {
                    if (hitInfo.collider.tag == "units" || hitInfo.collider.tag == "HQ")
                    {


                        toDrag = hitInfo.transform;

                        // The object's z distance from the camera serves as depth, so the touch
                        // point is converted to world space at the object's depth.
                        dist = hitInfo.transform.position.z - Camera.main.transform.position.z;
                        Vector3 v3 = new Vector3(touchPosition.x, touchPosition.y, dist);
                        v3 = Camera.main.ScreenToWorldPoint(v3);
                        offset = toDrag.position - v3;
                        isBase = true;


                        // The pick flags this gesture as a possible tap, clears isplane until the
                        // finger lifts and resets stay. It then jumps straight to the drag check.
                        UTB_Constants.isDailogueOpen = true;
                        UTB_Constants.isplane = false;
                        stay = false;
                        goto dragCheck;
                    }


                }

                // A touch that begins on the plane removes the corner marker from the last picked
                // object without clearing toDrag.
                if (Physics.Raycast(touchRay, out hitInfo))
                {
                    if (hitInfo.collider.tag == "plane")
                    {

                        if (toDrag != null && toDrag.gameObject.tag == "units")
                        {
                            toDrag.GetComponentInParent<UTB_ItemController>().EnableCorner(false);
                        }
                        else if (toDrag != null && toDrag.gameObject.tag == "HQ")
                        {
                            toDrag.GetComponentInParent<UTB_HQController>().EnableCorner(false);

                        }
                    }
                }




            }
            dragCheck:

            if (dragging)
            {

                // dragging is only set by a release on a unit or HQ, and prevItem only ever holds
                // a tapped unit. So a touch drag moves a unit that was tapped on an earlier
                // release.
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    if (toDrag == prevItem)
                    {
                        OnTouchPhaseMove();
                        dragging = true;
                    }

                }


            }

            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                UTB_Constants.isplane = true;
                // Lifting or cancelling the touch sets isplane back to true before the release is
                // processed.
                OnTouchPhaseEnd();


            }



        }



    }

    void MouseHandling()
    {
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {




            // Mouse events are only handled while the pointer is not over a UI element. A release
            // over the UI is not handled here, so isBase and a turned-off collider stay as they
            // are until the next release elsewhere.
            if (Input.GetMouseButtonDown(0))
            {
                OnTouchPhaseStart();



            }
            if (Input.GetMouseButton(0) && dragging)
            {
                // Units move only when they are the unit tapped last, which is kept in prevItem.
                if (toDrag == prevItem)
                {
                    OnTouchPhaseMove();

                }
                // An HQ skips the prevItem check and moves whenever dragging is set.
                if (toDrag != null && toDrag.gameObject.tag == "HQ")
                {
                    OnTouchPhaseMove();
                }

            }

            if (Input.GetMouseButtonUp(0))
            {


                OnTouchPhaseEnd();



            }

        }


    }




    private void OnTouchPhaseStart()
    {

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        // While isBase is still set, a new press does not pick anything and goes on to the plane
        // check.
        if (!isBase)
        {
            if (Physics.Raycast(ray, out hitInfo))
            {
                if (hitInfo.collider.tag == "units" || hitInfo.collider.tag == "HQ")
                {


                    toDrag = hitInfo.transform;


                    // The mouse z is 0, so ScreenToWorldPoint converts at zero depth from the
                    // camera.
                    Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
                    v3 = Camera.main.ScreenToWorldPoint(v3);
                    offset = toDrag.position - v3;
                    isBase = true;


                    UTB_Constants.isDailogueOpen = true;
                    // Returning keeps the picking press from also clearing the corner marker in
                    // the plane check.
                    return;
                }


            }
        }


        if (Physics.Raycast(ray, out hitInfo))
        {
            if (hitInfo.collider.tag == "plane")
            {
                if (toDrag != null && toDrag.gameObject.tag == "units")
                {
                    toDrag.GetComponentInParent<UTB_ItemController>().EnableCorner(false);
                }
                else if (toDrag != null && toDrag.gameObject.tag == "HQ")
                {
                    toDrag.GetComponentInParent<UTB_HQController>().EnableCorner(false);

                }
            }
        }


    }

    void OnTouchPhaseMove()
    {
        Vector3 pos;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (isBase)
        {

            if (Physics.Raycast(ray, out hitInfo))
            {
                if (hitInfo.collider.tag == "plane")
                {

                    // Turning the collider off lets the ray reach the plane under the dragged
                    // object. OnTouchPhaseEnd turns it back on.
                    toDrag.GetComponent<Collider>().enabled = false;
                    pos = hitInfo.point;
                    // The parent follows the hit point, and then the child's y is set to
                    // Unit_Y_Value. For example, a hit at (2, 0, 4) with Unit_Y_Value 0.8 leaves
                    // the child at x 2, y 0.8 and z 4, assuming no local x or z offset.
                    toDrag.parent.position = pos;

                    Vector3 v3 = toDrag.transform.position;
                    if (toDrag.gameObject.tag == "units")
                    {
                        v3.y = toDrag.GetComponentInParent<UTB_ItemController>().Unit_Y_Value;
                        toDrag.GetComponentInParent<UTB_ItemController>().UIEffectOnPlaceable();
                    }
                    else if (toDrag.gameObject.tag == "HQ")
                    {
                        v3.y = toDrag.GetComponentInParent<UTB_HQController>().Unit_Y_Value;
                        toDrag.GetComponentInParent<UTB_HQController>().UIEffectOnPlaceable();

                    }

                    toDrag.transform.position = v3;
                    // stay records that a move took place, so the release reports a placement
                    // rather than a tap.
                    stay = true;

                }

            }
        }
    }
    void OnTouchPhaseEnd()
    {

        if (toDrag != null)
        {
            toDrag.GetComponent<Collider>().enabled = true;
        }

        dragging = false;
        isBase = false;
        if (prevItem != null)
        {
            // The corner of the previously tapped unit is hidden when a different object is
            // released.
            if (prevItem != toDrag)
            {
                prevItem.GetComponentInParent<UTB_ItemController>().EnableCorner(false);
            }
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo))
        {
            // Whatever collider is under the pointer at release decides this. A unit or HQ there
            // sets dragging so the next press can drag.
            if (hitInfo.collider.tag == "units" || hitInfo.collider.tag == "HQ")
            {
                dragging = true;
                // With no movement and the pick flag set, the release is a tap. A unit is
                // remembered in prevItem, opened and highlighted, and an HQ is highlighted and
                // opened.
                if (!stay)
                {
                    if (UTB_Constants.isDailogueOpen)
                    {
                        if (toDrag != null && toDrag.gameObject.tag == "units")
                        {
                            prevItem = toDrag;
                            toDrag.GetComponentInParent<UTB_ItemController>().OnItemTapped();
                            toDrag.GetComponentInParent<UTB_ItemController>().EnableCorner(true);


                        }
                        else if (toDrag != null && toDrag.gameObject.tag == "HQ")
                        {
                            toDrag.GetComponentInParent<UTB_HQController>().EnableCorner(true);
                            toDrag.GetComponentInParent<UTB_HQController>().OnUnitTapped();
                        }
                    }


                }
            }
        }




        // Clearing the pick flag means a later release without a new pick is not treated as a tap
        // again.
        UTB_Constants.isDailogueOpen = false;

        if (toDrag != null && toDrag.gameObject.tag == "units")
        {
            // A moved object reports where it was dropped, and stay is reset afterwards.
            if (stay)
            {
                toDrag.GetComponentInParent<UTB_ItemController>().OnItemCorrectlyPlaced(toDrag.transform.position);
            }
        }
        else if (toDrag != null && toDrag.gameObject.tag == "HQ")
        {
            if (stay)
            {
                toDrag.GetComponentInParent<UTB_HQController>().OnItemCorrectlyPlaced(toDrag.transform.position);
            }
        }

        stay = false;

    }

}
