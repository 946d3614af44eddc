/*
 * At level start, shows the level's maximum reward on the Dollars text and its shadow, writing the
 * same string to both meshes.
 */
using UnityEngine;

public static class InGameLevelRewardDisplay 
{
	public static GameObject SquidsText = null;
	public static GameObject SquidsTextShadow;
	private static TextMesh m_squidsTextMesh;
	private static TextMesh m_squidsTextMeshShadow;

	public static void Initialise() 
	{
        SquidsText = GameObject.Find("Dollars");
        SquidsTextShadow = GameObject.Find("DollarsShadow");

        DebugHelper.NullCheckRequiredObject(SquidsText, "SquidsText");
        DebugHelper.NullCheckRequiredObject(SquidsTextShadow, "SquidsTextShadow");

        // Read only once. InGameSquidDisplay later drains LevelDollarsMax, but nothing here
        // redraws this text.
        var displayText = Controller.LevelDollarsMax.ToString();
        
        m_squidsTextMesh = SquidsText.GetComponent<TextMesh>();
		m_squidsTextMesh.text = displayText;
		
		m_squidsTextMeshShadow = SquidsTextShadow.GetComponent<TextMesh>();
		
		m_squidsTextMeshShadow.text = displayText;
	}
}
