using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps child objects at fixed x and y offsets from a parent; the offset list lines up index for
/// index with the child list.
/// </summary>
public class FollowerManager {
	private GameObject _parent;
	private List<GameObject> _children = new List<GameObject>();
	private List<Vector3> _offsets = new List<Vector3>();
	
	public FollowerManager() {}
	
	public void Init(GameObject parent) {
		_parent = parent;
	}
	
	public void AddChild(GameObject child, bool useGlobalPosition) {
		_children.Add(child);
		
		if (useGlobalPosition) {
			_offsets.Add(child.transform.position - _parent.transform.position);
		} else {
			// Otherwise the child's current x and y are taken as the offset itself.
			_offsets.Add(new Vector3(child.transform.position.x, child.transform.position.y, 0));
		}
	}
	
    public void Update() {	
    	for (int idx = 0; idx < _children.Count; idx++) {
    		// Only x and y track the parent; each child keeps its own z (the parent's z is not added).
    		_children[idx].transform.position = new Vector3(_parent.transform.position.x + _offsets[idx].x, _parent.transform.position.y + _offsets[idx].y, _children[idx].transform.position.z);
    	}
    }
}
