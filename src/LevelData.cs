/// <summary>
/// Holds a level title and a grid of cell data indexed [y, x], sized by PlayAreaGrid's dimensions.
/// </summary>
public class LevelData {
  public LevelData() {
  }
 
    private string _title;
    private GridBlockData[,] _grid = new GridBlockData[PlayAreaGrid.nGridY, PlayAreaGrid.nGridX];

    public string Export() {

      return string.Empty;
    }

    public void Import(string newData) {

    }
}
