using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;



namespace CyroTro.WinForms 
{
	/// <summary> ComboBox basesado em ComboBox, gerencia seus metadados e propriedades.</summary>
	[Designer(typeof(CyroTro.Designers.SOLRITRAExtendedControlDesigner))]
    [Description("SOLRITRAComboBox")]
	public class SOLRITRAComboBox : ComboBox, IRMSControl
	{				
		PropertyLabel _label = null;
		SOLRITRALinkedLabel _linkedLabel;
		SOLRITRAObjectList _items, _values;
		bool _includeDbNull;
        bool _formatFromMetaData = true;
		bool _readOnly = false;
		bool _enabled = true;
		EventHandler ReadOnlyChangedEvent;

		#region Construtores
		/// <summary>Cria a instância da classe</summary>
		public SOLRITRAComboBox()
		{
			_linkedLabel = new SOLRITRALinkedLabel(this);
			_label = new PropertyLabel(_linkedLabel);
			new SOLRITRAControlHelper(this, "", null, null);
		}
		#endregion

		#region Propriedades
		internal static Binding GetBinding(Control control)
		{
			// A SelectedValue binding takes precedence over SelectedItem, and SelectedItem over
			// Text.
			Binding binding = control.DataBindings["SelectedValue"];
			if(binding == null)
				binding = control.DataBindings["SelectedItem"];
			if(binding == null)
				binding = control.DataBindings["Text"];
			return binding;
		}

		internal static DataColumn GetDataColumn(Control control)
		{
			Binding binding = GetBinding(control);
			if(binding != null)
			{
				DataTable tb = SOLRITRABindingUtils.GetDataTable(binding.DataSource, "");
				if(tb != null)
					return tb.Columns[binding.BindingMemberInfo.BindingField];
			}
			return null;
		}

		/// <summary>Label linkado ao controle.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true),Category("GARMEREL Sistemas")]
		public PropertyLabel Label
		{
			get
			{
				return _label;
			}
		}

		/// <summary>Coluna do controle</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataColumn MainColumn
		{
			get
			{
				return GetDataColumn(this);
			}
		}

		/// <summary>Tabela do controle</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SOLRITRABindingSource MainBindingSource
		{
			get
			{
				Binding binding = GetBinding(this);
				if(binding != null && binding.DataSource is SOLRITRABindingSource)
					return (SOLRITRABindingSource) binding.DataSource;
				return null;
			}
		}

		/// <summary>Tamanho padrão calculado a partir da maior string.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DefaultWidth
		{
			get
			{
				int width = ControlUtils.GetListWidth(this, Items);
				// The width never drops below 100, even for an empty or short list.
				if(width < 100)
					width = 100;
				return width;
			}		
		}
		
		/// <summary>Altura padrão do controle.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DefaultHeight
		{
			get 
			{
				return 20;
			}
		}

		/// <summary> Atualiza as descrições das propriedades do controle utilizando os meta dados obtidos
		/// pela API .NET através de uma DataTable.</summary>
		public void UpdateFromMetaData()
		{
			// This does nothing when the control is unbound or no table is found behind the
			// binding.
			if(MainColumn != null)
				SOLRITRAObjectList.LoadListFromSchema(MainColumn, Items, Values);
		}

		/// <summary>Lista de valores do controle.</summary>
		[Description("Fornece uma lista de valores para o controle, deve ser usado como bind do SelectedValue.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[EditorAttribute("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"
			,typeof(System.Drawing.Design.UITypeEditor))]
		[Localizable(true), Category("Data")]
		public SOLRITRAObjectList Items
		{
			get
			{
				if(_items == null)
				{
					_items = new SOLRITRAObjectList();
					// Any change to either list rebuilds the whole table.
					_items.ListChanged += new EventHandler(ListChanged);
				}
				return _items;
			}
		}

		/// <summary>Lista de valores que serão usados como valor do controle.</summary>
		[Description("Fornece uma lista de valores para o controle, deve ser usado como bind do SelectedValue.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[EditorAttribute("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"
			 ,typeof(System.Drawing.Design.UITypeEditor))]
		[Localizable(true), Category("Data")]
		public SOLRITRAObjectList Values
		{
			get
			{
				if(_values == null)
				{
					_values = new SOLRITRAObjectList();
					_values.ListChanged += new EventHandler(ListChanged);
				}
				return _values;
			}
		}

		/// <summary>Indvica se é incluido um item vazio (em branco).</summary>
		[DefaultValue(false), Category("Data")]
		[Description("Inclui um item em branco na lista.")]
		[Browsable(true)]
		public bool IncludeDbNull
		{
			get
			{
				return _includeDbNull;
			}
			set
			{
				if(_includeDbNull != value)
				{
					_includeDbNull = value;
					RefreshListBinding();
				}
			}
		}

		/// <summary>Atualizar propriedades de acordo com DataProps.</summary>
        [Category("GARMEREL Sistemas"), DefaultValue(true)]
        [Description("Atualizar propriedades de acordo com DataProps?")]
        public bool FormatFromMetaData
        {
            get { return _formatFromMetaData; }
            set
            {
                _formatFromMetaData = value;
            }
        }

		/// <summary>Indica se o controle é somente leitura.</summary>
        [DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
                // Unlike IncludeDbNull, the event fires on every assignment, even when the value
                // does not change.
                _readOnly = value;
				SetEnabled();
				if(ReadOnlyChangedEvent != null)
					ReadOnlyChangedEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>Evento disparado quando o a propriedade ReadOnly for alterada.</summary>
		public event EventHandler ReadOnlyChanged
		{
			add
			{
				ReadOnlyChangedEvent = (EventHandler) Delegate.Combine(ReadOnlyChangedEvent, value);
			}
			remove
			{
				ReadOnlyChangedEvent = (EventHandler) Delegate.Remove(ReadOnlyChangedEvent, value);
			}
		}
		
		/// <summary>Indica se o campo está habilitado para edição.</summary>
		[DefaultValue(true)]
		public new bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
				SetEnabled();
			}
		}

		private void SetEnabled()
		{
			// The effective state is false when either flag disables the control, so ReadOnly also
			// greys it out. The Enabled getter still returns the state that was requested.
			base.Enabled = _enabled && !_readOnly;
		}
		#endregion

		#region Assistentes
		/// <summary>
		/// Mono's list control reads its bindings before it takes its list, and then selects the
		/// list's first item: the bound value is read again.
		/// </summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			foreach (Binding bind in DataBindings)
				bind.ReadValue();
		}

		void ListChanged(object sender, EventArgs e)
		{
			RefreshListBinding();
		}

		void RefreshListBinding()
		{
			// At design time no table is built. The texts are copied straight into the base list
			// so the designer shows them.
			if(ControlUtils.DesignMode(this))
			{
				base.Items.Clear();
				for(int i = 0; i < this.Items.Count; i++)
					base.Items.Add(Items[i]);
			}
			else
			{
				// The ComboBox does not allow its Items collection to be changed while DataSource
				// is set, so the old table is detached first. Clearing the members as well keeps
				// the old names from being checked against the list while it is rebuilt.
				this.DataSource = null;
				this.DisplayMember = "";
				this.ValueMember = "";

				if(Items.Count == 0)
				{
					base.Items.Clear();
				}
				else
				{
					DataTable tb = new DataTable();
					tb.Columns.Add("Display", typeof(string));
					tb.Columns.Add("Id", typeof(string));

					// The blank row goes first and stores DBNull, so choosing it writes a null
					// into the bound column rather than an empty string.
					if(_includeDbNull)
						tb.Rows.Add(new object[] {"", DBNull.Value});
					for(int i = 0; i < Items.Count; i++)
					{
                        // Monta os itens de display
                        string display = Convert.ToString(Items[i]);

                        // Monta os valores para serem guardados como valor
                        string value = null;
                        // With no Values, each display text is also its stored value. If Values is
                        // shorter than Items, the extra items keep a null value. For example,
                        // Items A,B,C with Values 1,2 gives C no value.
                        if (Values.Count == 0)
                            value = display;
                        else if (Values.Count > i)
                            value = Convert.ToString(Values[i]);

                        // Seta os valores na tabela
						tb.Rows.Add(new object[] {display, value});
					}

                    this.ValueMember = "Id";
                    this.DisplayMember = "Display";
                    // DataSource is assigned after ValueMember and DisplayMember, so the new table
                    // is bound once with both members already in place. The bindings are then read
                    // again because the new list can drop the current selection.
                    this.DataSource = tb;

                    // Faz o reload dos bindings para forçar o valor a ser atualizado
                    foreach (Binding bind in this.DataBindings)
                        bind.ReadValue();

				}
			}
		}
		#endregion
	}
}
