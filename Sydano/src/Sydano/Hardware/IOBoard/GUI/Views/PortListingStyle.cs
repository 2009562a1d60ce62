/*
 * Names three port listing choices, each given a distinct power-of-two value.
 */
namespace Sydano.Hardware.IOBoard.GUI.Views
{
	public enum PortListingStyle
	{
		WithRemarks = 1,
		WithoutRemarks = 2,
		/// <summary>
		/// All is 4, not WithRemarks and WithoutRemarks combined, which would be 3.
		/// </summary>
		All = 4
	}
}
