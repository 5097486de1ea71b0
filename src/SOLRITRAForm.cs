/*
 * A WinForms base form that raises its own Idle event only while it, or the form containing it, is
 * active, relaying both the application's and SOLRITRAApplication's idle notifications. It
 * subscribes to them on load and unsubscribes on close and dispose. Callers can read its public
 * and protected instance fields through reflection, and it also rebinds controls to data, opens
 * help from a file derived from the subclass namespace, and moves focus on Tab.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CyroTro.Utils;
using System.Reflection;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Descrição resumida de SOLRITRAForm.
	/// </summary>
	public class SOLRITRAForm : System.Windows.Forms.Form, IRMSForm
	{
		public SOLRITRAHelpProvider.SOLRITRAHelpProvider helpProvider;
		private System.ComponentModel.Container components = null;

		public SOLRITRAForm()
		{
			InitializeComponent();
			ZallaDorCustomSupport.Initialize();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Both idle events are static and hold this form through DoIdle, so they are
				// detached here as well as on Closed.
				Application.Idle -= new EventHandler(DoIdle);
				SOLRITRAApplication.Idle -= new EventHandler(DoIdle);
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAForm));
			this.helpProvider = new SOLRITRAHelpProvider.SOLRITRAHelpProvider();
			this.SuspendLayout();
			resources.ApplyResources(this, "$this");
			this.Name = "SOLRITRAForm";
			this.Closed += new System.EventHandler(this.SOLRITRAForm_Closed);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SOLRITRAForm_KeyDown);
			this.ResumeLayout(false);
		}

		[Category("GARMEREL Sistemas")]
		public event EventHandler Idle;

		public object GetField(string fieldName)
		{
			FieldInfo field = this.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// IsFamily means protected, so private and internal fields give null, the same as an
			// unknown name.
			if (field != null && (field.IsPublic || field.IsFamily))
				return field.GetValue(this);
			else
				return null;
		}

		public object[] GetFields()
		{
			FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// Returns null rather than an empty array when there is no public or protected field.
			if (fields.Length > 0)
			{
				ArrayList values = new ArrayList();
				foreach (FieldInfo field in fields)
				{
					if (field.IsPublic || field.IsFamily)
						values.Add(field.GetValue(this));
				}
				if (values.Count > 0)
					return values.ToArray();
			}
			return null;
		}

		public T GetField<T>(string fieldName)
		{
			object value = GetField(fieldName);
			// The is test is false for null, so a null field and a field of another type both give
			// default(T).
			if (value is T)
				return (T)value;
			else
				return default(T);
		}

		public static event EventHandler OnLoadForm;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Subscribes only at run time, so the designer never gets idle callbacks or
			// OnLoadForm.
			if (!ControlUtils.DesignMode(this))
			{
				Application.Idle += new EventHandler(DoIdle);
				SOLRITRAApplication.Idle += new EventHandler(DoIdle);
				// Copying to a local before the null check keeps a handler removed meanwhile from
				// causing a null call.
				EventHandler handler = OnLoadForm;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Under Mono a message box or dialog shown over this form stays owned by it and is not
			// disposed: finalized, it lets go of this form on the finalizer thread and lays it out
			// there, at exit with fonts already freed (the program died, exit 255).
			if (!InvokeRequired)
				base.OnLayout(levent);
		}

		protected void SetDataBinding(Control control, object dataSource, string dataMember)
		{
			SetDataBinding(control, "Text", dataSource, dataMember);
		}

		protected void SetDataBinding(Control control, string propertyName, object dataSource, string dataMember)
		{
			// A second binding to the same property would be rejected, so any existing one is
			// removed first.
			if (control.DataBindings[propertyName] != null)
				control.DataBindings.Remove(control.DataBindings[propertyName]);
			control.DataBindings.Add(new Binding(propertyName, dataSource, dataMember));
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			string helpFile = GetHelpFileName();
			string keyword = helpProvider.GetHelpKeyword(this);
			// With no keyword nothing is shown, but the request is still marked handled.
			if (!string.IsNullOrEmpty(keyword))
				Help.ShowHelp(this, helpFile, HelpNavigator.TopicId, keyword);
			hevent.Handled = true;
			base.OnHelpRequested(hevent);
		}

		protected virtual string GetHelpFileName()
		{
			string[] parts = this.GetType().Namespace.Split(new char[] { '.' });
			// The namespace needs at least two dot-separated parts: "A.B.C" gives
			// "..\GARMEREL.Net\A-B.CHM", resolved from the current directory.
			return string.Format("..\\GARMEREL.Net\\{0}-{1}.CHM", parts[0], parts[1]);
		}

		protected void ProtectControls()
		{
			SOLRITRAControls.ProtectControls(this);
		}

		private void SOLRITRAForm_Closed(object sender, System.EventArgs e)
		{
			Application.Idle -= new EventHandler(DoIdle);
			SOLRITRAApplication.Idle -= new EventHandler(DoIdle);
		}

		private void DoIdle(object sender, EventArgs e)
		{
			if (DesignMode) return;
			// With two forms open, only the focused one, or a form hosted inside it, raises Idle.
			if (Idle != null)
				if (Form.ActiveForm == this || (Parent != null && Form.ActiveForm == Parent.FindForm()))
				{
					Idle(this, e);
				}
		}

		private void SOLRITRAForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Tab)
			{
				// Shift+Tab moves backward; only tab stops are visited, nested controls are
				// included, and focus wraps around.
				this.SelectNextControl(this.ActiveControl, !e.Shift, true, true, true);
				e.Handled = true;
			}
		}
	}
}
