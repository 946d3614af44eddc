/*
 * Opens a fixed external web page when this object's collider receives a mouse click.
 */
using UnityEngine;

public class FBButton : MonoBehaviour {

    private void OnMouseDown()
    {
        Application.OpenURL( "https://www.facebook.com/selralixgames" );
    }
}
