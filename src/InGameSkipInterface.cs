/*
 * Shows the skip price on the SkipDollars text and its shadow. Initialise finds both objects,
 * caches their meshes and sets them to 0, and OnPayToSkip then raises them to the fixed price.
 * Initialise must run first, because OnPayToSkip uses the cached meshes.
 */
using UnityEngine;

public static class InGameSkipInterface 
{

	public static GameObject SkipDollarsText = null;
	public static GameObject SkipDollarsTextShadow;

	private static TextMesh m_skipIconTextMesh;
	private static TextMesh m_skipIconTextMeshShadow;
	private static TextMesh m_skipDollarsTextMesh;
	private static TextMesh m_skipDollarsTextMeshShadow;

	public static void Initialise() 
	{
        Debug.Log("Skip started");

        SkipDollarsText = GameObject.Find("SkipDollars");
        SkipDollarsTextShadow = GameObject.Find("SkipDollarsShadow");

        DebugHelper.NullCheckRequiredObject(SkipDollarsText, "SkipDollars");
        DebugHelper.NullCheckRequiredObject(SkipDollarsTextShadow, "SkipDollarsShadow");

        m_skipDollarsTextMesh = SkipDollarsText.GetComponent<TextMesh>();
		m_skipDollarsTextMesh.text = "0";
		
		m_skipDollarsTextMeshShadow = SkipDollarsTextShadow.GetComponent<TextMesh>();
		m_skipDollarsTextMeshShadow.text = "0";


	}

    public static void OnPayToSkip()
    {
        Debug.Log("On Pay to skip");
        // 10000 is the same amount that InGameSquidDisplay.OnLevelComplete takes from
        // Common.Dollars on a skip.
        m_skipDollarsTextMesh.text = 10000.ToString();
        m_skipDollarsTextMeshShadow.text = 10000.ToString();
    }
}
