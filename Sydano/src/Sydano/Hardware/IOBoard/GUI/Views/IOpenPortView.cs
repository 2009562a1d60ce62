using System.Collections.Generic;

namespace Sydano.Hardware.IOBoard.GUI.Views
{
	/// <summary>
	/// Defines public members for an open-port GUI component.
	/// </summary>
	internal interface IOpenPortView
	{
		ushort InputsCount
		{
			get;
			set;
		}
		ushort OutputsCount
		{
			get;
			set;
		}

		/// <summary>
		/// This is the target port name.
		/// </summary>
		string PortName
		{
			get;
			set;
		}
		string[] PortNamesWithoutRemarks
		{
			get;
			set;
		}
		string[] PortNamesWithRemarks
		{
			get;
			set;
		}

		#region Methods

		void ClearIOStates();
		void AddIOStates(System.Action<ushort> toggleSignalCallback);
		void DisableOpenPortButton(bool disable);
		/// <summary>
		/// Refresh the IO states within this control
		/// </summary>
		/// <param name="inputs"></param>
		/// <param name="outputs"></param>
         void RefreshIOStates(List<bool?> inputs, List<bool?> outputs);

		#endregion
		#region Events

		event System.EventHandler<Sydano.Hardware.IOBoard.GUI.Views.PortListingStyleEventArgs> ListPortNamesRequested;
		event System.EventHandler<Sydano.Hardware.IOBoard.GUI.Views.PortNameArgs> OpenPortRequested;
		event System.EventHandler ClosePortRequested;

		#endregion
	}
}
