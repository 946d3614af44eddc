/// <summary>
/// Plain holder for a level group's level count, theme and theme string, filled by the constructor.
/// </summary>
public class LevelGroup 
{
	public int numLevels;
	public LevelTheme theme;
	public string themeString;
	
	public LevelGroup(int theNumLevels, LevelTheme theTheme, string theThemeString)
	{
		this.numLevels = theNumLevels;
		this.theme = theTheme;
		this.themeString = theThemeString;
	}
}
