using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Jobs;

namespace CyroTro.WinForms.Jobs
{
	/// <summary>
	/// O resultado de um job: uma aba para cada painel de resultado (SOLRITRAJobResultViewerControl)
	/// que tem o que mostrar para o job — a mensagem, os logs, os itens exportados...
	/// </summary>
	public class SOLRITRAJobResultViewer : UserControl
	{
		private TabControl tabResult;
		private Label lblEmpty;
		private ImageList imageList;
		private SOLRITRAJobID _jobID;
		private List<SOLRITRAJobResultViewerControl> _controls = new List<SOLRITRAJobResultViewerControl>();

		public SOLRITRAJobResultViewer()
		{
			imageList = new ImageList();
			tabResult = new TabControl();
			tabResult.Dock = DockStyle.Fill;
			tabResult.ImageList = imageList;
			tabResult.Name = "tabResult";
			lblEmpty = new Label();
			lblEmpty.Dock = DockStyle.Fill;
			lblEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblEmpty.Text = "O job não tem resultado a mostrar.";
			lblEmpty.Visible = false;
			Controls.Add(tabResult);
			Controls.Add(lblEmpty);
		}

		/// <summary>
		/// O job mostrado; null limpa o resultado.
		/// </summary>
		public SOLRITRAJobID JobID
		{
			get { return _jobID; }
			set
			{
				_jobID = value;
				if (!DesignMode)
					LoadJob();
			}
		}

		/// <summary>
		/// Os painéis mostrados, na ordem das abas.
		/// </summary>
		public IList<SOLRITRAJobResultViewerControl> ResultControls
		{
			get { return _controls.AsReadOnly(); }
		}

		private void LoadJob()
		{
			tabResult.TabPages.Clear();
			imageList.Images.Clear();
			foreach (SOLRITRAJobResultViewerControl control in _controls)
				control.Dispose();
			_controls.Clear();
			SOLRITRAJobInfo job = _jobID == null ? null : SOLRITRAJobClient.GetJobInfo(_jobID);
			if (job != null)
			{
				foreach (Type type in ResultControlTypes())
				{
					SOLRITRAJobResultViewerControl control = null;
					try
					{
						control = (SOLRITRAJobResultViewerControl)Activator.CreateInstance(type);
						if (!control.UpdateJob(job))
						{
							control.Dispose();
							continue;
						}
					}
					catch (Exception)
					{
						// Um painel que não serve para este job (outros parâmetros) fica de fora.
						if (control != null)
							control.Dispose();
						continue;
					}
					TabPage page = new TabPage(control.Caption);
					if (control.Image != null)
					{
						imageList.Images.Add(control.Image);
						page.ImageIndex = imageList.Images.Count - 1;
					}
					control.Dock = DockStyle.Fill;
					control.Parent = page;
					tabResult.TabPages.Add(page);
					_controls.Add(control);
				}
			}
			lblEmpty.Visible = _controls.Count == 0;
			tabResult.Visible = _controls.Count > 0;
		}

		private static List<Type> _types;

		/// <summary>
		/// Os painéis de resultado das bibliotecas carregadas: os desta primeiro (mensagem, logs).
		/// </summary>
		private static List<Type> ResultControlTypes()
		{
			if (_types == null)
			{
				List<Type> types = new List<Type>();
				Assembly own = typeof(SOLRITRAJobResultViewerControl).Assembly;
				types.Add(typeof(SOLRITRAJobResultViewerMessageControl));
				types.Add(typeof(SOLRITRAJobResultViewerLogControl));
				List<Assembly> assemblies = new List<Assembly>();
				assemblies.Add(own);
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
					if (assembly != own && !assembly.GlobalAssemblyCache && !assembly.IsDynamic)
						assemblies.Add(assembly);
				foreach (Assembly assembly in assemblies)
				{
					Type[] all;
					try
					{
						all = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						all = e.Types;
					}
					foreach (Type type in all)
						if (type != null && !type.IsAbstract && type.IsSubclassOf(typeof(SOLRITRAJobResultViewerControl))
							&& !types.Contains(type) && type.GetConstructor(Type.EmptyTypes) != null)
							types.Add(type);
				}
				_types = types;
			}
			return _types;
		}
	}
}
