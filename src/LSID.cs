/// <summary>
/// Returns sequential IDs from a static counter, the first call returning 0.
/// </summary>
public class LSID
{
	private static int currentID = -1;
	
	public static int GetNewID()
	{
		currentID++;
		
		return currentID;
	}
}
