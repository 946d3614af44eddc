/*
 * Opens a Twitter profile page in the browser when this object is clicked.
 */
using UnityEngine;

public class TwitterButton : MonoBehaviour {

	void OnMouseDown () {
		Application.OpenURL("https://twitter.com/SelraLixGames");
	}
}
