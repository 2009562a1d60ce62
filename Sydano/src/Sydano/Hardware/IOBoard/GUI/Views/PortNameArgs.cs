/*
 * Event data holding a port name string, stored unchanged and settable after construction.
 */
using System;



namespace Sydano.Hardware.IOBoard.GUI.Views
{
  public class PortNameArgs : EventArgs
  {
    private string portName;
    public string PortName
    {
      get => portName;
      set => portName = value;
    }
    
    
    public PortNameArgs(string portName)
    {
      PortName = portName;
    }
  }
}
