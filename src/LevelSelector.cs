using UnityEngine;

/// <summary>
/// Holds the level button prefab; has no behaviour of its own.
/// </summary>
public class LevelSelector : MonoBehaviour {
	
	public GameObject LevelButton;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
