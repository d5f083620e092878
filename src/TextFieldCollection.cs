using System.Collections.Generic;

namespace Brilerex.Utilities.FileParser{
  /// <summary>
  /// The fields of a table in column order.
  /// </summary>
  public class TextFieldCollection : List<TextField>{
  }
}
