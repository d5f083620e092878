// Stand-in for the Jalrodor.Common logging library, which is outside code that can't be had.
// Only the member this project calls is here: it writes the exception to standard error.
using System;

namespace Jalrodor.Common.JalrodorLogging{
  public static class JalrodorLogging{

    public static void WriteStackTrace(Exception exception){
      Console.Error.WriteLine(exception.GetType().FullName + ": " + exception.Message);
      Console.Error.WriteLine(exception.StackTrace);
    }
  }
}
