namespace Brilerex.Utilities.FileParser{
  /// <summary>
  /// How the fields of a data line are separated. The names are written to the schema file.
  /// </summary>
  public enum FileFormat{
    Delimited,
    FixedWidth
  }
}
