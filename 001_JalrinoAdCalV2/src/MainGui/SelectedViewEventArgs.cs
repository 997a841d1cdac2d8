/*
 * Event data that carries the view that has just been selected.
 */
using System;

namespace Jalrino.AdCalV2.MainGui
{
	public class SelectedViewEventArgs : EventArgs
	{
		public readonly ISupportsEdit currentView;
		public SelectedViewEventArgs(ISupportsEdit view)
		{
			currentView = view;
		}
	}
}
