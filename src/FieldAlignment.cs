namespace Brilerex.Utilities.FileParser{
  /// <summary>
  /// Where a value sits inside a fixed-width field. The names are written to the schema file.
  /// </summary>
  public enum FieldAlignment{
    AlignLeft,
    AlignRight
  }
}
