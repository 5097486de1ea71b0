/*
 * Reads and writes per-user interface preferences as keys in named sections through the base
 * GetKey/SetKey. Enter-as-Tab is stored as 1 or 0. The other flags are stored as upper-cased
 * strings, "TRUE" or "FALSE". Sort order and search field are kept per view, with the view name as
 * the key in their own sections. SetEnterAsTab hooks a KeyDown handler into a form's controls, so
 * that Enter moves focus to the next control.
 */
using System;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Exceptions;

namespace CyroTro.WinForms
{
	public class GarroBexUserPrefsClient : SOLRITRAUserPrefsClient
	{
		#region constantes
		#region Sessões
		internal const string _SecaoGeral    = "SECAO";
		internal const string _SecaoUsuario  = "USUARIO";
		internal const string _SecaoOrdenacao = "ORDENACAOVISAO";
		internal const string _SecaoPesquisa = "PESQUISAVISAO";
		#endregion
		#region Usuário
		private const string _KeyEnterAsTab = "UsarEnterComoTab";		
		private const string _KeyShowGlobalBar = "Barra";
		private const string _KeyShowDialogBeforeView = "DialogoAntesDaVisao";
		private const string _KeyShowQuantityOfRegisters = "MostrarQtdeRegistros";
		#endregion
		#region Saves
		private const string _KeySaveViewOrder = "SalvaOrdenacao";
		#endregion
		#endregion

		#region Constructor
		public GarroBexUserPrefsClient(string codSistema)
			:base(codSistema)
		{
		}
		#endregion

		#region TAB EM LUGAR DO ENTER
		public bool EnterAsTab
		{
			get
			{
				// Any stored value above zero reads as true. The default passed for a missing key
				// is 0, which reads as false.
				return this.GetKey(_SecaoUsuario, _KeyEnterAsTab, 0) > 0;
			}
			set
			{
				this.SetKey(_SecaoUsuario, _KeyEnterAsTab, value ? 1 : 0);
			}
		}
		/// <summary>
		/// Does nothing unless the stored preference is on. Each call subscribes again, so calling
		/// it twice for the same form attaches the handler twice.
		/// </summary>
		public void SetEnterAsTab(SOLRITRAFormData form)
		{
			if (this.EnterAsTab)
				this.SetKeyPress(form);
		}
		/// <summary>
		/// A control that is not a Button gets the handler, and its children are not visited. Only
		/// a Button's children are searched further down.
		/// </summary>
		private void SetKeyPress(Control control)
		{
			if (this.IsValidControl(control))
				control.KeyDown += new KeyEventHandler(this.EnterAsTab_KeyDown);
			else
			{
				foreach (Control child in control.Controls)
					this.SetKeyPress(child);
			}
		}
		private bool IsValidControl(Control control)
		{
			return !(control is Button);
		}
		private void EnterAsTab_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				//Somente teclas pressionadas são capturadas, havendo desejo de se fazer
				//algo para as teclas soltas (que, nesse caso, não produz resultado)
				//poderá ser usado o evento: EnterAsTab_KeyUp
				if (!e.Handled && e.KeyCode == Keys.Enter)
				{
					// Marked as handled, so the Enter key is not processed further as an ordinary
					// key press.
					e.Handled = true;
					// Moves on as Tab does (SendKeys goes to the active window, and under Mono
					// without a window manager there is none, so the focus stayed put).
					Form form = ((Control)sender).FindForm();
					// Arguments are forward, tab stops only, nested containers included, and wrap
					// to the first control after the last. If FindForm returns null, the exception
					// is swallowed by the empty catch below.
					form.SelectNextControl(form.ActiveControl, true, true, true, true);
				}
			}
			catch
			{}
		}
		#endregion
        
		#region BARRA SUPERIOR
		public bool ShowGlobalBar
		{
			get
			{
				return this.GetKey(_SecaoUsuario, _KeyShowGlobalBar, false);
			}
			set
			{
				// Stores "TRUE" or "FALSE" and reads it back through the bool overload of GetKey,
				// with false as the default.
				this.SetKey(_SecaoUsuario, _KeyShowGlobalBar, value.ToString().ToUpper());
			}
		}
		#endregion BARRA SUPERIOR

		#region ALERTS
		public bool ShowDialogBeforeView
		{
			get
			{
				return this.GetKey(_SecaoUsuario, _KeyShowDialogBeforeView, false);
			}
			set
			{
				this.SetKey(_SecaoUsuario, _KeyShowDialogBeforeView, value.ToString().ToUpper());
			}
		}
		#endregion
        
		#region QUANTIDADE DE REGISTROS
		public bool ShowQuantityOfRegisters
		{
			get
			{
				return this.GetKey(_SecaoUsuario, _KeyShowQuantityOfRegisters, false);
			}
			set
			{
				this.SetKey(_SecaoUsuario, _KeyShowQuantityOfRegisters, value.ToString().ToUpper());
			}
		}		
		#endregion
        
		#region ORDENAÇÃO
		public bool SaveViewOrder
		{
			get 
			{
				return this.GetKey(_SecaoOrdenacao, _KeySaveViewOrder, false);
			}
			set
			{
				this.SetKey(_SecaoOrdenacao, _KeySaveViewOrder, value.ToString().ToUpper());
			}
		}

		/// <summary>
		/// The view name itself is the key in the sort section, and an empty string is passed as
		/// the default.
		/// </summary>
		public string GetViewOrder(string name)
		{
			return this.GetKey(_SecaoOrdenacao, name, "");
		}

		/// <summary>
		/// The column index is stored as text and comes back as a string from GetViewOrder, so
		/// callers parse it themselves.
		/// </summary>
		public void SetViewOrder(string name, string columnIndex)
		{
			this.SetKey(_SecaoOrdenacao, name, columnIndex);
		}
		#endregion
		#region PESQUISA
		/// <summary>
		/// Same scheme as the sort order, but in the search section: the view name is the key and
		/// an empty string is the default.
		/// </summary>
		public string GetViewSearchField(string name)
		{
			return this.GetKey(_SecaoPesquisa, name, "");
		}
		public void SetViewSearchField(string name, string fieldName)
		{
			this.SetKey(_SecaoPesquisa, name, fieldName);
		}
		#endregion
	}
}
