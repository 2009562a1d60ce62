/*
 * Shared static lists of nullable input and output states; list contents remain mutable.
 */
using System.Collections.Generic;



namespace IOStates
{
  internal class IOStateStore
  {
    public static readonly List<bool?> InputStates = new List<bool?>();
    public static readonly List<bool?> OutputStates = new List<bool?>(); 
  }
}
