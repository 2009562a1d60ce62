/*
 * Event data naming one signal by direction and index; UserControlSignal raises it when its
 * picture is clicked, with IsInput true for inputs.
 */
using System;



namespace Sydano.Hardware.IOBoard.GUI.Views
{
  public class ToggleSignalEventArgs : EventArgs
  {
    private bool isInput;
    public bool IsInput
    {
      get => isInput;
      set => isInput = value;
    }
    
    
    private ushort index;
    public ushort Index
    {
      get => index;
      set => index = value;
    }

    
    public ToggleSignalEventArgs(bool isInput, ushort index)
    {
      IsInput = isInput;
      Index = index;
    }
  }
}
