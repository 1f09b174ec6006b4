using UnityEngine;

/// <summary>
/// Touch controller3 d. - methods called when touch is detected. Based on the raycast hit the controller call associated
/// methods for the corresponding structure 
/// </summary>
public class UTB_TouchController3D : MonoBehaviour {
	
	private float dist;
	private bool dragging;
	public bool stay;
	private bool isBase;
	
	private Vector3 offset;
	private Transform toDrag;
	
	private Transform pickedObject;
	
	private Vector3 lastPlanePoint;
	
	public UTB_MainHud mainHud;

	private bool isPopupOpened;
	private bool isEndOnPlane;
	

	private UTB_ItemController selectedItem;
	private UTB_HQController selectedHQ;
	private int LastId;
	private bool isSameItem;

	
	/// <summary>
	/// Update this instance - raycasts for structure or terrain (easy and hard) and if hit then performs associated functionality
	/// </summary>
	void Update()
	{
		// Input is processed only while UTB_Constants.isDailogue is true.
		if(UTB_Constants.isDailogue)
		{
			if(Application.platform==RuntimePlatform.Android)
			{
				if(Input.touches == null || Input.touches.Length<=0)
					return;
				// Touches that start over a UI element are ignored so that taps on UI controls do
				// not also select structures; a touch holding a structure still ends over one.
				if (isBase || !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) 	//used for handling toggle in IOS 8 devices 
				{
					TouchHandling();
				}
             
			}
			// Android reports touches as mouse input too, so the mouse is handled only elsewhere.
			else
				MouseHandling();
		}
	}

	/// <summary>
	/// Handling of android TOUCHES
	/// </summary>
	private void TouchHandling()
	{
		if (!isBase && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) 	//used for handling toggle in IOS 8 devices 
			return;
		if(Application.platform == RuntimePlatform.Android)
		{
			// Any touch count other than one cancels the drag, leaving multi-touch to gesture
			// handling.
			if (Input.touchCount != 1)
			{
				dragging = false;
				return;
			}
			
			Touch touch = Input.touches[0];
			Vector3 pos = touch.position;
			
			if (touch.phase == TouchPhase.Began)
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay (pos);
				
				
				if (Physics.Raycast(ray, out hit))
				{
					if(hit.collider.tag == "units" || hit.collider.tag == "HQ")
					{
						toDrag = hit.transform;
						// While a yes/no decision is pending, only the unit under that decision
						// can be picked, and the HQ never can: the release then has nothing picked.
						if(UTB_Constants.IsAnyDecisonPending)
						{	
							if(toDrag.gameObject.tag == "units")
							{
								if(!toDrag.GetComponentInParent<UTB_ItemController>().IsItemUnderYesNo)
								{
									toDrag = null;
									return;	
								}
							}
							else if(toDrag.gameObject.tag == "HQ")
							{
								toDrag = null;
								return;
							}
						}

						CheckForSameId(toDrag);
						
						// The depth is the z difference between the object and the camera, used so
						// that ScreenToWorldPoint lands at the object's depth.
						dist = hit.transform.position.z - Camera.main.transform.position.z;
						Vector3 v3 = new Vector3(pos.x, pos.y, dist);
						v3 = Camera.main.ScreenToWorldPoint(v3);
						offset = toDrag.position - v3;
						
						isBase=true;	
						// Picking a structure turns off plane mode until the touch ends or corners
						// are hidden.
						UTB_Constants.isplane = false;
						stay = false;
						dragging = true;
					}
					else if(hit.collider.tag == "plane")
					{
						if(!isPopupOpened)
						{
							UTB_Constants.isplane =	true;
						}
						HideCorners();
					}
				}
			}
			if(dragging)
			{
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					OnTouchPhaseMove();
					dragging = true;
				}
			}
			// The end of a touch always re-enables plane mode before the end handling runs.
			if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
			{
				UTB_Constants.isplane = true;
				OnTouchPhaseEnd();
			}
		}
	}

	/// <summary>
	/// Mouses the handling.
	/// </summary>
	private void MouseHandling()
	{
		if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) 
		{
			if (Input.GetMouseButtonDown(0))
				OnTouchPhaseStart();
			
			if(Input.GetMouseButton(0) && dragging)
				OnTouchPhaseMove();
			
			if (Input.GetMouseButtonUp (0))
				OnTouchPhaseEnd();
			
		}
		// A press that picked a structure still ends when released over a UI element.
		else if (Input.GetMouseButtonUp (0) && isBase)
			OnTouchPhaseEnd();
	}
	
	/// <summary>
	/// Raises the touch phase start event
	/// Checks if the drag happened on the structures and stores the transform of the dragged object. 
	/// </summary>
	private void OnTouchPhaseStart()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		Debug.DrawRay (ray.origin, ray.direction * 5, Color.red, 3);
		
		// isBase stays true until the touch ends, so a second press during a drag does not pick a
		// new object.
		if(!isBase)
		{
			if (Physics.Raycast(ray, out hit))
			{
				if(hit.collider.tag == "units" || hit.collider.tag == "HQ")
				{
					toDrag = hit.transform;
					// While a yes/no decision is pending the release has nothing picked, unless
					// this is the unit under that decision.
					if(UTB_Constants.IsAnyDecisonPending)
					{
						if(toDrag.gameObject.tag=="units")
						{
							if(!toDrag.GetComponentInParent<UTB_ItemController>().IsItemUnderYesNo)
							{
								toDrag = null;
								return;							
							}
						}
						else if(toDrag.gameObject.tag=="HQ")
						{
							toDrag = null;
							return;
						}

					}

					CheckForSameId(toDrag);
					// Mouse z is 0, so this point lies on the camera's near plane, not at the
					// object's depth.
					Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
					v3 = Camera.main.ScreenToWorldPoint(v3);
					offset = toDrag.position - v3;
					
					dragging = true;
					isBase = true;
				}
			} 
		}
		// The plane is checked even when a structure was just picked, so a tap on the plane still
		// hides the corners.
		if (Physics.Raycast(ray, out hit))
		{
			if(hit.collider.tag == "plane")
			{
				if(!isPopupOpened)
				{
					UTB_Constants.isplane =	true;
				}
				HideCorners();
			}
		}

	}

	/// <summary>
	/// Checks for same id as the  tapped object - stored in a global variable(don't hide corners if same id else hide).
	/// </summary>
	/// <param name="toDragLocal">To drag local.</param>
	private void CheckForSameId(Transform toDragLocal)
	{
		if(toDragLocal.gameObject.tag == "units")
		{
			int tappedId = 0;
			if(toDragLocal.GetComponentInParent<UTB_ItemController>().GetItemInfo() != null)
			{
				tappedId = toDragLocal.GetComponentInParent<UTB_ItemController>().GetItemInfo().item_id;
			}
			if(tappedId == 0 && toDragLocal.GetComponentInParent<UTB_ItemController>().GetItemStoreInfo() != null)
			{
				tappedId = toDragLocal.GetComponentInParent<UTB_ItemController>().GetItemStoreInfo().item_id;
			}
			
			// A LastId of 0 means nothing was selected yet, which counts as the same item.
			if(LastId != 0 && LastId != tappedId)
			{
				isSameItem = false;
			}
			else
			{
				isSameItem = true;
			}
			// An item with neither info nor store info is treated as new and opens its popup
			// directly.
			if(toDragLocal.GetComponentInParent<UTB_ItemController>().GetItemInfo() == null && toDragLocal.GetComponentInParent<UTB_ItemController>().GetItemStoreInfo() == null)
			{
				isSameItem = true;
				isPopupOpened = true;
				UTB_Constants.isplane =	false;
			}
			else if(toDragLocal.GetComponentInParent<UTB_ItemController>().IsItemUnderYesNo)
			{
				// An item under yes/no, bought or from the inventory, is the one being placed.
				isSameItem = true;
				isPopupOpened = true;
				UTB_Constants.isplane =	false;
			}

		}
		else if(toDragLocal.gameObject.tag == "HQ")
		{
			// For the HQ, GetHQInfo must not be null here.
			if(LastId != 0 && LastId != toDragLocal.GetComponentInParent<UTB_HQController>().GetHQInfo().hq_id)
			{
				isSameItem = false;
			}
			else
			{
				isSameItem = true;
			}
		}
	}
	
	/// <summary>
	/// Hides the corners - for selected structures.
	/// </summary>
	public void HideCorners()
	{
		isPopupOpened = false;
		UTB_Constants.isplane =	true;
		// The item reference is dropped only when it is under yes/no. Otherwise it stays kept for
		// later id comparisons.
		if(selectedItem != null)
		{
			selectedItem.EnableCorner(false);
			if(selectedItem.IsItemUnderYesNo)
			{
				selectedItem = null;
			}

		}
		if(selectedHQ != null)
		{
			selectedHQ.EnableCorner(false);
		}
	}
	
	/// <summary>
	/// Raises the touch phase move event
	/// moves the associated structure with raycast point 
	/// </summary>
	private void OnTouchPhaseMove()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// Dragging moves a structure only after its popup is open and the touch began on the same
		// item.
		if(isPopupOpened)
		{
			if(isSameItem && isBase)
			{	
				if (Physics.Raycast(ray, out hit))
				{
					if(hit.collider.tag == "plane")
					{
						// Layer 2 is Unity's Ignore Raycast layer, so the ray passes through the
						// dragged object to the plane beneath it.
						toDrag.gameObject.layer = 2;
						Vector3 v3;
						v3 = hit.point;
						// The parent is moved to the hit point, then its height is replaced by the
						// structure's own Y value.
						toDrag.parent.position = v3;
						Vector3 position = toDrag.parent.transform.position;
						if(toDrag.gameObject.tag == "units")
						{
							position.y = toDrag.GetComponentInParent<UTB_ItemController>().Unit_Y_Value;
							toDrag.GetComponentInParent<UTB_ItemController>().UIEffectOnPlaceable();
							selectedItem = toDrag.GetComponentInParent<UTB_ItemController>();
							if(selectedItem.GetItemInfo() != null)
								LastId = selectedItem.GetItemInfo().item_id;
						}
						else if(toDrag.gameObject.tag == "HQ")
						{
							position.y = toDrag.GetComponentInParent<UTB_HQController>().Unit_Y_Value;
							toDrag.GetComponentInParent<UTB_HQController>().UIEffectOnPlaceable();
							selectedHQ = toDrag.GetComponentInParent<UTB_HQController>();
							LastId = selectedHQ.GetHQInfo().hq_id;
						}
						toDrag.parent.transform.position = position;
						
						stay = true;
					}
					
				} 
			}
		}
		else
		{
			UTB_Constants.isplane =	true;
		}
	}

	/// <summary>
	/// Raises the on touch phase end event.
	/// </summary>
	private void OnTouchPhaseEnd()
	{	
		// The layer is restored so the structure can be hit by raycasts again.
		if(toDrag!=null)
		    toDrag.gameObject.layer = 0;
		
		dragging = false;
		isBase = false;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		
		// A release over something other than a structure counts as ending on the plane. A release
		// over a structure or over nothing opens the dialogue.
		if (Physics.Raycast(ray, out hit) && hit.collider.tag != "units" && hit.collider.tag != "HQ")
		{
			isEndOnPlane = true;
		}
		else
		{
			UTB_Constants.isDailogueOpen = true;
		}
		// An item under yes/no never reopens its popup on release.
		if(selectedItem != null)
		{
			if(selectedItem.GetItemInfo() != null && selectedItem.IsItemUnderYesNo){
				isEndOnPlane = true;
			}	
		}
		// A tap counts only when the touch did not end on the plane and no drag moved the object
		// (stay is false).
		if(!isEndOnPlane && !stay && UTB_Constants.isDailogueOpen)
		{
			if(toDrag!=null && toDrag.gameObject.tag == "units"){
				if(toDrag.GetComponentInParent<UTB_ItemController>().GetItemInfo() != null && LastId != 0 && LastId != toDrag.GetComponentInParent<UTB_ItemController>().GetItemInfo().item_id)
				{
					HideCorners();
					
				}
				toDrag.GetComponentInParent<UTB_ItemController>().OnItemTapped();
				
				selectedItem = toDrag.GetComponentInParent<UTB_ItemController>();
				if(selectedItem.GetItemInfo() != null)
					LastId = selectedItem.GetItemInfo().item_id;
				
				isPopupOpened = true;
				UTB_Constants.isplane =	false;
			}
			else if(toDrag!=null && toDrag.gameObject.tag == "HQ"){
				toDrag.GetComponentInParent<UTB_HQController>().OnUnitTapped();
				isPopupOpened = true;
				UTB_Constants.isplane =	false;	
				selectedHQ = toDrag.GetComponentInParent<UTB_HQController>();
				LastId = selectedHQ.GetHQInfo().hq_id;
			}
		}
		// These flags are reset on every release so that the next touch starts clean.
		stay = false;
		isEndOnPlane = false;
		UTB_Constants.isDailogueOpen = false;
		
		// Placement is reported for the last picked structure on every release, including plain
		// taps.
		if(toDrag!=null && toDrag.gameObject.tag == "units"){
			toDrag.GetComponentInParent<UTB_ItemController>().OnItemCorrectlyPlaced(toDrag.transform.position);
		}
		else if(toDrag != null && toDrag.gameObject.tag == "HQ"){
			toDrag.GetComponentInParent<UTB_HQController>().OnItemCorrectlyPlaced(toDrag.transform.position);
		}
	}

	/// <summary>
	/// Updates the last item in inventory case.
	/// </summary>
	/// <param name="it">It.</param>
	public void updateLastItemInInventoryCase(UTB_ItemController it)
	{
		// GetItemInfo must not be null here.
		selectedItem = it;
		LastId = selectedItem.GetItemInfo().item_id;
	}
}
