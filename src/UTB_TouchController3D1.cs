/*
 * Lets the player pick up a unit or the HQ and drag it over a ground plane, using touch on iOS and
 * the mouse on every platform. A press on a collider tagged "units" or "HQ" stores it in toDrag
 * and sets isBase. Moving raycasts down to the "plane" collider, moves the object's parent there
 * and pins its height, then sets stay. A release restores the collider and reports the new
 * position if the object moved; otherwise it counts as a tap that opens the item and highlights
 * its corner. The static UTB_Constants flags isDailogue, isDailogueOpen and isplane are shared
 * with other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_TouchController3D1 : MonoBehaviour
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
    int Id;
    int index;

    void Update()
    {


        // All picking and dragging is gated by the static UTB_Constants.isDailogue flag. While it
        // is false, no input is handled here.
        if (UTB_Constants.isDailogue)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount > 0 && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(UnityEngine.Input.GetTouch(0).fingerId))
                {

                    TouchHandling();
                }

            }
            // MouseHandling runs afterwards on every platform, iOS included. It reads
            // Input.mousePosition and the mouse buttons rather than the touch list.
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
            // Any touch count other than one returns before the touch phase is read.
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

                        // dist is the z distance from the camera to the picked object. Used as the
                        // depth for ScreenToWorldPoint, it measures offset at the object's depth.
                        dist = hitInfo.transform.position.z - Camera.main.transform.position.z;
                        Vector3 v3 = new Vector3(touchPosition.x, touchPosition.y, dist);
                        v3 = Camera.main.ScreenToWorldPoint(v3);
                        offset = toDrag.position - v3;
                        isBase = true;


                        // isDailogueOpen marks this press as a possible tap for OnTouchPhaseEnd,
                        // and isplane stays false until the touch ends. stay is cleared so that
                        // only movement from now on counts as a placement. The goto skips the
                        // plane check for this touch.
                        UTB_Constants.isDailogueOpen = true;
                        UTB_Constants.isplane = false;
                        stay = false;
                        goto dragCheck;
                    }


                }

                // A touch that begins on the plane hides the corner marker of the last picked
                // object. toDrag itself stays set.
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
                // isplane is set back to true when the finger lifts or the touch is cancelled.
                UTB_Constants.isplane = true;
                OnTouchPhaseEnd();


            }



        }



    }

    void MouseHandling()
    {
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {





            if (Input.GetMouseButtonDown(0))
            {
                OnTouchPhaseStart();



            }
            // Id holds the item_id or hq_id recorded at the last release. A unit or HQ is only
            // moved here if it is the one released last.
            if (Input.GetMouseButton(0) && dragging)
            {

                if (toDrag != null && toDrag.gameObject.tag == "units")
                {
                    if (Id == toDrag.GetComponentInParent<UTB_ItemController>().GetItemInfo().item_id)
                    {
                        OnTouchPhaseMove();

                    }

                }
                else if (toDrag != null && toDrag.gameObject.tag == "HQ")
                {
                    if (Id == toDrag.GetComponentInParent<UTB_HQController>().GetHQInfo().hq_id)
                    {
                        OnTouchPhaseMove();
                    }
                }


                // This check does not compare Id, so a dragged HQ moves even when Id belongs to
                // another object. When Id does match, OnTouchPhaseMove runs twice in that frame.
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
        // A press that picked a unit or the HQ still ends when released over a HUD element, so its
        // collider comes back on.
        else if (Input.GetMouseButtonUp(0) && isBase)
        {
            OnTouchPhaseEnd();
        }


    }




    private void OnTouchPhaseStart()
    {

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        // While isBase is still set from an earlier press, no new object is picked. The press
        // falls through to the plane check.
        if (!isBase)
        {
            if (Physics.Raycast(ray, out hitInfo))
            {
                if (hitInfo.collider.tag == "units" || hitInfo.collider.tag == "HQ")
                {


                    toDrag = hitInfo.transform;


                    // Input.mousePosition.z is 0, so the converted point is taken at zero depth
                    // from the camera, unlike the touch path, which uses the object's depth.
                    Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
                    v3 = Camera.main.ScreenToWorldPoint(v3);
                    offset = toDrag.position - v3;
                    isBase = true;


                    UTB_Constants.isDailogueOpen = true;
                    // Returning here keeps the press that picked an object from also reaching the
                    // plane check.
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

                    // The dragged collider is turned off so the ray passes through the object to
                    // the plane beneath. OnTouchPhaseEnd turns it back on.
                    toDrag.GetComponent<Collider>().enabled = false;
                    pos = hitInfo.point;
                    // The parent goes to the hit point, then only the child's y is replaced by the
                    // controller's Unit_Y_Value. For example, a hit at (3, 0, 5) with the child at
                    // local (0, 0.5, 0) and Unit_Y_Value 1.2 puts the child at (3, 1.2, 5).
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
                    // stay marks that the object really moved, so the release is reported as a
                    // placement and not as a tap.
                    stay = true;

                }

            }
        }
    }
    void OnTouchPhaseEnd()
    {

        if (toDrag != null)
        {
            // Restores the collider that OnTouchPhaseMove turned off, so the object can be hit by
            // rays again.
            toDrag.GetComponent<Collider>().enabled = true;
        }

        dragging = false;
        isBase = false;
        if (prevItem != null)
        {
            // Releasing a different object hides the corner of the previously tapped unit.
            // prevItem is read through UTB_ItemController.
            if (prevItem != toDrag)
            {
                prevItem.GetComponentInParent<UTB_ItemController>().EnableCorner(false);
            }
        }
        // A unit only records its item_id when its item info is not null. An HQ records its hq_id
        // without that check.
        if (toDrag != null && toDrag.gameObject.tag == "units" && toDrag.GetComponentInParent<UTB_ItemController>().GetItemInfo() != null)
        {
            Id = toDrag.GetComponentInParent<UTB_ItemController>().GetItemInfo().item_id;
        }
        else if (toDrag != null && toDrag.gameObject.tag == "HQ")
        {
            Id = toDrag.GetComponentInParent<UTB_HQController>().GetHQInfo().hq_id;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        // The release ray tests whatever is under the pointer, not toDrag itself. A hit on any
        // unit or HQ sets dragging for the next press.
        if (Physics.Raycast(ray, out hitInfo))
        {
            if (hitInfo.collider.tag == "units" || hitInfo.collider.tag == "HQ")
            {
                dragging = true;
                // A release counts as a tap only when nothing moved and this pick set
                // isDailogueOpen. A tapped unit becomes prevItem, is opened and gets its corner
                // shown.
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


        // Clearing the flag here means a later release without a new pick does not open the item
        // again.
        UTB_Constants.isDailogueOpen = false;

        if (toDrag != null && toDrag.gameObject.tag == "units")
        {
            // Only a moved object reports its final world position, and stay is then cleared for
            // the next pick.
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
