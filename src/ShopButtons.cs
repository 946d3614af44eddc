/*
 * Turns clicks on named shop objects into calls on the linked ShopController, choosing the action
 * by the object's name.
 */
using UnityEngine;

public class ShopButtons : MonoBehaviour {
	
	//the shop controller
	public ShopController controller;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnMouseDown()
	{
		// Clicks are ignored while this object's renderer is hidden.
		if(renderer.enabled == true)
		{
			if(this.name == "BackFromStoreButton")
			{
				SoundManager.Instance.PlaySound("SFX/ButtonClickGO", false, false, false, true);
				// Shrinks the back button by 5 on x and y at each click; nothing here restores it.
				this.transform.localScale -= new Vector3(5, 5, 0);
				controller.BackFromStore();
			}
			else
			{
				// Every other name plays this sound, even one matching no option below.
				SoundManager.Instance.PlaySound("SFX/PlingGO", true, false, false, false);
			}
			
			if(this.name == "StoreButtonBacker1")
			{
				controller.StoreOptionSelected(1);
			}
			
			if(this.name == "StoreButtonBacker2")
			{
				controller.StoreOptionSelected(2);
			}
			
			if(this.name == "StoreButtonBacker3")
			{
				controller.StoreOptionSelected(3);
			}
			
			if(this.name == "StoreButtonBacker4")
			{
				controller.StoreOptionSelected(4);
			}
			
			if(this.name == "StoreButtonBacker5")
			{
				controller.StoreOptionSelected(5);
			}
			
			if(this.name == "StoreButtonBacker6")
			{
				controller.StoreOptionSelected(6);
			}
			
			if(this.name == "RestorePurchasesButton")
			{
				// Restore purchases uses option 7, after store slots 1 to 6.
				controller.StoreOptionSelected(7);
			}
		}
			
	}
}
