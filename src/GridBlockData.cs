  /// <summary>
  /// One level-grid cell: a block value plus an optional list of colour-change steps.
  /// </summary>
  public class GridBlockData {

    public int blockValue;
    public ColourChangeProperties colourChangeProperties = new ColourChangeProperties();

    public GridBlockData(int newVal) {
      blockValue = newVal;
    }

    /// <summary>
    /// Parses "value$colour&amp;duration$colour&amp;duration...". For example, "5$3&amp;0.5" gives
    /// value 5 with one step of colour 3 lasting 0.5. A missing "&amp;" part throws
    /// IndexOutOfRangeException. Bad numbers throw FormatException.
    /// </summary>
    public GridBlockData(string newData) {

      string[] parts = newData.Split(new char[] { '$' });

      blockValue = System.Convert.ToInt32(parts[0]);

      for(int j = 1; j < parts.Length; ++j) {
        string[] stepFields = parts[j].Split(new char[] { '&' });

        // Durations are read and written with a period, whatever the device's culture.
        colourChangeProperties.AddNewNode(System.Convert.ToInt32(stepFields[0]), float.Parse(stepFields[1], System.Globalization.CultureInfo.InvariantCulture));
      }
    }

    /// <summary>
    /// The form the constructor parses; an override, so joining cells into a string (as the editor's
    /// save does) writes it too.
    /// </summary>
    public override string ToString() {

      string result = string.Empty;

      result += blockValue.ToString();

      for(int j = 0; j < colourChangeProperties.colourChangeNodes.Count; ++j) {

        result += "$";
        result += colourChangeProperties.colourChangeNodes[j].Colour.ToString();
        result += "&";
        result += colourChangeProperties.colourChangeNodes[j].Duration.ToString(System.Globalization.CultureInfo.InvariantCulture);
      }

      return result;
    }
      
  }
