/*
 * Lists what the presenter needs from the window: three requests the window raises, port name
 * lists it fills in, channel counts it reads, and calls that build, refresh and clear the channel
 * states and lock the Open button.
 */
using System;
using System.Collections.Generic;
using Sydano.Hardware.IOBoard.GUI.Views;

namespace PortViews
{
	internal interface IPortView
	{
		event EventHandler ClosePortRequested;

		event EventHandler<PortListingStyleEventArgs> ListPortNamesRequested;

		event EventHandler<PortNameArgs> OpenPortRequested;

		void AddIOStates(Action<ushort> toggleSignalCallback);

		void ClearIOStates();

		void DisableOpenPortButton(bool disable);

		void RefreshIOStates(List<bool?> inputs, List<bool?> outputs);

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
	}
}
