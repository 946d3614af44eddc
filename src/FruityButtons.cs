using UnityEngine;

public class FruityButtons : MonoBehaviour {
	
	public FruityControl controller;

	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnMouseDown()
	{
		// The renderer is hidden during a spin, so clicks then do nothing.
		if(renderer.enabled && name == "SpinFruityButton")
		{
			controller.SpinFruity();
		}
	}
}
