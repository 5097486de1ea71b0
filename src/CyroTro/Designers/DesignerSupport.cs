/*
 * Defines designer flags for default properties and a selection-service interface.
 */
using System;

namespace CyroTro.Designers
{
    [Flags]
    public enum DefaultProps
    {
        None = 0,
        Name = 0x1, 
        Caption = 0x2, 
        Required = 0x4,
        Width = 0x8,
        Height = 0x10,
        MaxLength = 0x20,
        Specific = 0x40,
        /// <summary>
        /// 0x7F sets all seven flags from Name through Specific.
        /// </summary>
        All = 0x7F
    }

	public interface IRMSControlDesigner
	{
		System.ComponentModel.Design.ISelectionService GetService();
	}
}
