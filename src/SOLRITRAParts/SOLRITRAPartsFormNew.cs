/*
 * Dialog that finds, by reflection, the public, concrete subclasses of SOLRITRAPartControl that
 * have a parameterless constructor in the loaded assemblies, then lists them sorted by caption.
 * The constructor fills the list and preselects the first entry. OK closes with DialogResult.OK
 * only when an entry is selected, and a double-click does the same. The caller then reads
 * SelectedIndicator to get the chosen type's full name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CyroTro.WinForms.SOLRITRAParts
{
	/// <summary>
	/// Escolha do tipo de RMPart a acrescentar ao painel: as classes derivadas de
	/// SOLRITRAPartControl dos assemblies carregados.
	/// </summary>
	public class SOLRITRAPartsFormNew : Form
	{
		private Label lbTipos;
		private ListBox lbxTipos;
		private Button btnOk;
		private Button btnCancel;

		public SOLRITRAPartsFormNew()
		{
			InitializeComponent();
			foreach (Type type in GetPartTypes())
				lbxTipos.Items.Add(new PartItem(type));
			if (lbxTipos.Items.Count > 0)
				lbxTipos.SelectedIndex = 0;
		}

		/// <summary>
		/// O nome da classe escolhida (guardado em TIPOPART e criado por
		/// SOLRITRABroker.CreateLocalObject).
		/// </summary>
		public string SelectedIndicator
		{
			get
			{
				PartItem item = lbxTipos.SelectedItem as PartItem;
				return item == null ? null : item.Type.FullName;
			}
		}

		private static List<Type> GetPartTypes()
		{
			List<Type> types = new List<Type>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				// Skips assemblies loaded from the global assembly cache and dynamic ones.
				if (assembly.GlobalAssemblyCache || assembly.IsDynamic)
					continue;
				Type[] assemblyTypes;
				try
				{
					assemblyTypes = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					// When some types fail to load, e.Types still holds the ones that did load,
					// with null in place of the failures. The null check below skips those.
					assemblyTypes = e.Types;
				}
				foreach (Type type in assemblyTypes)
					if (type != null && type.IsPublic && !type.IsAbstract && type.IsSubclassOf(typeof(SOLRITRAPartControl)) && type.GetConstructor(Type.EmptyTypes) != null)
						types.Add(type);
			}
			// Sorts by the shown caption under the current culture, so the list order matches what
			// the user reads.
			types.Sort(delegate(Type a, Type b) { return string.Compare(PartItem.GetCaption(a), PartItem.GetCaption(b), StringComparison.CurrentCulture); });
			return types;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if (SelectedIndicator == null)
			{
				SOLRITRAMessage.ShowWarning("Selecione o tipo de RMPart.");
				return;
			}
			// Setting DialogResult closes the modal dialog. btnOk has no fixed DialogResult, so
			// with no selection the dialog stays open.
			DialogResult = DialogResult.OK;
		}

		private void lbxTipos_DoubleClick(object sender, EventArgs e)
		{
			btnOk_Click(sender, e);
		}

		/// <summary>
		/// Um tipo da lista: mostra a descrição da classe ([Description]) ou o seu nome.
		/// </summary>
		private class PartItem
		{
			public readonly Type Type;

			public PartItem(Type type)
			{
				Type = type;
			}

			public static string GetCaption(Type type)
			{
				DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(type, typeof(DescriptionAttribute));
				return description != null && description.Description.Length > 0 ? description.Description : type.Name;
			}

			public override string ToString()
			{
				return GetCaption(Type);
			}
		}

		private void InitializeComponent()
		{
			this.lbTipos = new Label();
			this.lbxTipos = new ListBox();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lbTipos.AutoSize = true;
			this.lbTipos.Location = new Point(12, 12);
			this.lbTipos.Name = "lbTipos";
			this.lbTipos.Text = "Tipos de RMPart:";
			this.lbxTipos.IntegralHeight = false;
			this.lbxTipos.Location = new Point(12, 31);
			this.lbxTipos.Name = "lbxTipos";
			this.lbxTipos.Size = new Size(300, 180);
			this.lbxTipos.TabIndex = 0;
			this.lbxTipos.DoubleClick += new EventHandler(this.lbxTipos_DoubleClick);
			this.btnOk.Location = new Point(156, 222);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(237, 222);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancelar";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(324, 257);
			this.Controls.Add(this.lbTipos);
			this.Controls.Add(this.lbxTipos);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SOLRITRAPartsFormNew";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Novo RMPart";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
