/*
 * Works out how wide and tall an input control should be from the data it shows, by measuring a
 * string of '0' characters in the control's own font, and answers a few binding and design-time
 * questions. The IRMSControl overloads turn the main column's type and MaxLength into a character
 * count and pass it to the string-based GetTextWidth, which rounds the width up to a multiple of
 * 8. The key-press overloads add no logic and pass straight to SOLRITRAControls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using CyroTro;
using CyroTro.UI;

namespace CyroTro.WinForms
{
	public class ControlUtils
	{
		// Recupera a largura do texto baseado num controle de referência
		static public int GetTextWidth(Control control, string textValue)
		{
			int result = 0;
			using (System.Drawing.Graphics graphics = control.CreateGraphics())
			{
				result = graphics.MeasureString(textValue, control.Font).ToSize().Width;   

				// Alinhar 8
				result = (result + 7) & 0xfff8; 
			}
			return result;
		}

		static public int GetTextWidth(Control control, int textLength)
		{           
			string buffer = new string('0', textLength);
			return GetTextWidth(control, buffer);
		}

		/// <summary>
		/// The control is cast to Control, so it must be a WinForms control as well as an
		/// IRMSControl; without a MainColumn the width is 0.
		/// </summary>
		static public int GetTextWidth(IRMSControl control)
		{ 
			int result = 0;

			if (control.MainColumn != null)
			{
				int sizeLength = control.MainColumn.MaxLength; 
				// A MaxLength of zero or less means no declared length, so a character count is
				// picked by type name: integer types 5, DateTime and TimeSpan 18, anything else
				// 10.
				if (sizeLength <= 0)
				{
					switch (control.MainColumn.DataType.Name)
					{
						case "Byte":
						case "Int16":
						case "Int32":
						case "Int64":
							sizeLength = 5;
							break;

						case "DateTime":
						case "TimeSpan":
							sizeLength = 18;
							break;

						case "String":
							// Unbounded strings keep the control's current width, skipping both
							// the measure and the 300-pixel cap that the other types get.
							return ((Control)control).Width;

						default:
							sizeLength = 10;
							break;
					}
				}
				result = GetTextWidth((Control)control, sizeLength);
				if (result > 300)
					result = 300;
			}
			return result;
		}

		static public int GetTextHeight(IRMSControl control)
		{ 
			// Only bounded string columns can grow taller; every other control gets one 20-pixel
			// line.
			if ((control.MainColumn != null) && 
				(control.MainColumn.MaxLength > 0) &&
				(control.MainColumn.DataType == typeof(string)))
			{
				int result = GetTextWidth((Control)control, control.MainColumn.MaxLength);
				if (result > 300)
					return (result / 300 + 1) * 20;
			}
			return 20;
		}

		// Recupera a largura do texto mais largo da lista
		static public int GetListWidth(Control control, IList list)
		{
			int result = 0;
			
			// An empty list gives 0; a null item converts to an empty string.
			for (int i = 0; i < list.Count; i++)
			{
				int textWidth = GetTextWidth(control, Convert.ToString(list[i]));
				if (textWidth >= result)
					result = textWidth;
			}
			return result;
		}

		// Converte o DataType do Campo para um número de digitos				
		public static int GetDisplayLen(DataColumn dataColumn)
		{
			int dataLen;
			
			// A declared MaxLength wins over the type; otherwise Int16 is 5 digits, DateTime 18,
			// and Int32, float, double and every other type 10.
			if (dataColumn.MaxLength > 0)
				dataLen = dataColumn.MaxLength; 
			else if (dataColumn.DataType == typeof(Int16))
				dataLen = 5;
			else if (dataColumn.DataType == typeof(Int32))
				dataLen = 10;
			else if ((dataColumn.DataType == typeof(float)) ||
					 (dataColumn.DataType == typeof(double)))
				dataLen = 10; 
			else if (dataColumn.DataType == typeof(DateTime))
				dataLen = 18; 
			else 
				dataLen = 10;
			
			return dataLen;
		}

		public static void GetDataRowView(Control control, string propertyName, out DataRowView dataRowView) 
		{
			dataRowView = null;
			// Without a binding for propertyName, or without a binding manager, the out value
			// stays null; Current is cast, so it must be a DataRowView.
			Binding binding = control.DataBindings[propertyName];
			if (binding != null)
				if (binding.BindingManagerBase != null)
					dataRowView = (DataRowView) binding.BindingManagerBase.Current;
		}		

		public static void GetDataColumn(Control control, string propertyName, out DataColumn dataColumn) 
		{
			dataColumn = null;
			Binding binding = control.DataBindings[propertyName];
			if (binding != null)
			{
				BindingMemberInfo memberInfo = binding.BindingMemberInfo;
    
				// Only a DataSet source is resolved, with BindingPath naming the table and
				// BindingField the column; any other source leaves the out value null.
				if (binding.DataSource is DataSet)
				{
					DataSet dataSet = (DataSet) binding.DataSource;
					DataTable dataTable = dataSet.Tables[memberInfo.BindingPath];
					dataColumn = dataTable.Columns[memberInfo.BindingField];
				}
			}
		}

		public static ISite GetSite(Control control)
		{
			ISite site = null; 
			if (control != null)
			{
				site = control.Site;
				if (site == null)
					site = GetSite(control.Parent);
			}
			return site;
		}

		public static bool DesignMode(Control control)
		{
			// Under IsOffice the answer is always false; otherwise a site anywhere up the Parent
			// chain, or else the host executable's name, decides it.
			if (!SOLRITRAContextManager.IsOffice)
			{
				if (GetSite(control) != null)				
					return true;
				else
					return DesignMode();

			}
			else
				return false;
		}

		public static bool DesignMode()
		{
			string moduleName = Path.GetFileName(Application.ExecutablePath).ToUpper();
			if ((moduleName == "DEVENV.EXE") || (moduleName == "VCSEXPRESS.EXE"))
				return true;
			else
				return false;
		}

		public static void ValidateKeyPress(string currentText, System.Windows.Forms.KeyPressEventArgs e, Type dataType, int position)
		{
			SOLRITRAControls.ValidateKeyPress(currentText, e, dataType, position);
		}

		public static void ValidateKeyPress(System.Windows.Forms.TextBoxBase textBox, System.Windows.Forms.KeyPressEventArgs e, Type dataType)
		{
			SOLRITRAControls.ValidateKeyPress(textBox, e, dataType);
		}

		public static void ValidateKeyPress(System.Windows.Forms.TextBoxBase textBox, System.Windows.Forms.KeyPressEventArgs e)
		{
			SOLRITRAControls.ValidateKeyPress(textBox, e);
		}
	}
}
