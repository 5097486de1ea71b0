/*
 * Event data whose only content is an untyped OwnerData object field.
 */
using System;
using System.Runtime.Remoting;

namespace CyroTro.WinForms
{
	public class ReadParamsProcEventArgs : EventArgs
	{
		public object OwnerData;
	}
}
