/*
 * Event data carrying a PortListingStyle value, set by the constructor and still writable
 * afterwards through the public setter.
 */
using System;



namespace Sydano.Hardware.IOBoard.GUI.Views
{
  public class PortListingStyleEventArgs : EventArgs
  {
    private PortListingStyle listingStyle;
    public PortListingStyle ListingStyle
    {
      get => listingStyle;
      set => listingStyle = value;
    }
    
    
    public PortListingStyleEventArgs(PortListingStyle style)
    {
      ListingStyle = style;
    }
  }
}
