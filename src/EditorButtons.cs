/*
 * Handles clicks on menu buttons by their object name. PlayButton opens level select, CreateButton
 * opens the editor at level 0, and the other buttons pick a starting level in steps of 6 before
 * opening the build-select scene.
 */
using UnityEngine;

public class EditorButtons : MonoBehaviour {
	
	public FileBrowser fileBrowser;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown()
	{
        if (this.name == "PlayButton")
        {
            TransitionHelper.FadeOutToNewScene("LevelSelect");
        }
        else if (this.name == "CreateButton")
        {
            Common.EditorStartLevel = 0;
            Common.CurrentLevel = 0;
            Common.LoadLevelEditor();
        }
        else
        {
            // Any other name keeps the previous EditorStartLevel but still opens BuildSelect.
            if (this.name == "EditorButton1")
            {
                Common.EditorStartLevel = 0;
            }
            else if (this.name == "EditorButton2")
            {
                Common.EditorStartLevel = 6;
            }
            else if (this.name == "EditorButton3")
            {
                Common.EditorStartLevel = 12;
            }
            else if (this.name == "EditorButton4")
            {
                Common.EditorStartLevel = 18;
            }
            TransitionHelper.FadeOutToNewScene("BuildSelect");
        }
	}
}
