using System.Collections;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Holds one office action name.
	/// </summary>
	public class SOLRITRAOfficeActionInfo
	{
		public string ActionName = "";

		public SOLRITRAOfficeActionInfo(string actionName)
		{
			ActionName = actionName;
		}
	}

	/// <summary>
	/// Untyped list; Add only ever puts SOLRITRAOfficeActionInfo items in it.
	/// </summary>
	public class SOLRITRAOfficeActionList : CollectionBase
	{
		public void Add(string actionName)
		{
			this.List.Add(new SOLRITRAOfficeActionInfo(actionName));
		}
	}
}
