using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class for Collision detection between structures placed a certain distance apart
/// </summary>
public class UTB_CollisionDetection : MonoBehaviour {

	// The structures this one overlaps now; it is placeable again only when none is left.
	private HashSet<Collider> overlaps = new HashSet<Collider>();
	
	/// <summary>
	/// Init
	/// </summary>
	void Start () {
	
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () {
	
	}


	/// <summary>
	/// Called when collision occurs.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter(Collider other){
		// Behaviour depends on this object's own tag. A unit is blocked by units, HQ and walls,
		// while the HQ is blocked by units and walls.
		if(this.gameObject.tag == "units"){
			if(other.tag == "units" || other.tag == "HQ"||other.tag == "Wall"){
				overlaps.Add(other);
				// Overlaps matter only while the structure is being dragged. Stationary structures
				// keep their state.
				if(this.GetComponentInParent <UTB_ItemController>().isMoving ){
					this.GetComponentInParent <UTB_ItemController>().IsUnitPlaceable = false;
					this.GetComponentInParent <UTB_ItemController>().UIEffectOnNotPlaceable();	
				}
			}
		}else if(this.gameObject.tag == "HQ"){
			if(other.tag == "units" ||other.tag == "Wall"){
				overlaps.Add(other);
				if(this.GetComponentInParent <UTB_HQController>().isMoving ){
					this.GetComponentInParent <UTB_HQController>().IsUnitPlaceable = false;
					this.GetComponentInParent <UTB_HQController>().UIEffectOnNotPlaceable();	
				}
			}
		}
	}

	/// <summary>
	/// Called when collision exits.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerExit(Collider other){
		// A structure removed or switched off while overlapping sends no exit: it is dropped here.
		overlaps.Remove(other);
		overlaps.RemoveWhere(c => c == null || !c.enabled || !c.gameObject.activeInHierarchy);
		if(this.gameObject.tag == "units"){
			// Leaving an overlap marks the structure placeable again once it overlaps nothing else.
			if(other.tag == "units"){
				if(this.GetComponentInParent <UTB_ItemController>().isMoving && overlaps.Count == 0){
					this.GetComponentInParent <UTB_ItemController>().IsUnitPlaceable = true;
					this.GetComponentInParent <UTB_ItemController>().UIEffectOnPlaceable();	
				}
				// The stationary structure that was passed over gets its finish effect restored.
				if(!other.GetComponentInParent <UTB_ItemController>().isMoving ){
					other.GetComponentInParent<UTB_ItemController>().UIEffectOnFinish();	
				}
			}else if(other.tag == "HQ"){
				if(this.GetComponentInParent <UTB_ItemController>().isMoving && overlaps.Count == 0){
					this.GetComponentInParent <UTB_ItemController>().IsUnitPlaceable = true;
					this.GetComponentInParent <UTB_ItemController>().UIEffectOnPlaceable();	
				}
				if(!other.GetComponentInParent <UTB_HQController>().isMoving ){
					other.GetComponentInParent<UTB_HQController>().UIEffectOnFinish();	
				}
			}else if(other.tag == "Wall"){
				if(this.GetComponentInParent <UTB_ItemController>().isMoving == true && overlaps.Count == 0){
					this.GetComponentInParent <UTB_ItemController>().IsUnitPlaceable = true;
					this.GetComponentInParent <UTB_ItemController>().UIEffectOnPlaceable();	
				}
			}
		}else if(this.gameObject.tag == "HQ"){
			if(other.tag == "units" ){
				if(this.GetComponentInParent <UTB_HQController>().isMoving && overlaps.Count == 0){
					this.GetComponentInParent <UTB_HQController>().IsUnitPlaceable = true;
					this.GetComponentInParent <UTB_HQController>().UIEffectOnPlaceable();	
				}
				if(!other.GetComponentInParent<UTB_ItemController>().isMoving){
					other.GetComponentInParent<UTB_ItemController>().UIEffectOnFinish();	
				}
			}else if(other.tag == "Wall"){
				if(this.GetComponentInParent <UTB_HQController>().isMoving && overlaps.Count == 0){
					this.GetComponentInParent <UTB_HQController>().IsUnitPlaceable = true;
					this.GetComponentInParent <UTB_HQController>().UIEffectOnPlaceable();	
				}
			}
		}
	}

}
