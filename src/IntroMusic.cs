using UnityEngine;

/// <summary>
/// Has no behaviour; all lifecycle methods are empty.
/// </summary>
public class IntroMusic : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

}
