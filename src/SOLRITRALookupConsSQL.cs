/*
 * User control that lets the user choose an SQL sentence through a lookup and then fill in its
 * parameters in a grid. After each lookup the parameter table is fetched from the
 * SOLRITRAConsSQLExecServer server and bound to the grid; with no selection or no parameters, the
 * grid is unbound and hidden so the empty-message label behind it shows. GetParameters turns the
 * filled rows into typed values, and GetDataTable sends them with the selected keys and the
 * session user to run the sentence. ArrangeView reruns whenever the binding or the type-column
 * setting changes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Utils.DsgLabelProperty;
using System.ComponentModel;
using System.Collections;

namespace CyroTro.WinForms
{
    public partial class SOLRITRALookupConsSQL : UserControl
    {
        #region [Constructors]

        private bool _mostraTipoParametro = false;
        private bool _readOnly = false;
        private PropertyLabel _label = null;
        private SOLRITRALinkedLabel _linkedLabel;

        /// <summary>
        /// The label wrapper is built before InitializeComponent. ArrangeView runs after it because
        /// it reads the grid that InitializeComponent creates; with no data source yet, the grid
        /// starts hidden.
        /// </summary>
        public SOLRITRALookupConsSQL()
        {
            _linkedLabel = new SOLRITRALinkedLabel(this);
            _label = new PropertyLabel(_linkedLabel);
            InitializeComponent();
            ArrangeView();
        }
        #endregion

        #region [Public properties]
        [Category("Contoso Controls")]
        public string Filter
        {
            get
            {
                return lookupConsSql.Filter;
            }
            set
            {
                lookupConsSql.Filter = value;
            }
        }

        [DefaultValue(false)]
        [Category("Contoso Controls")]
        public bool MostraTipoParametro
        {
            get
            {
                return _mostraTipoParametro;
            }
            set
            {
                _mostraTipoParametro = value;
                // Reapplies the layout so the type description column appears or hides at once.
                ArrangeView();
            }
        }

        [Category("Contoso Controls")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get 
            {
                return _readOnly;
            }
            set
            {
                // The same flag goes to both the lookup and the grid, so a read-only control
                // blocks both choosing a sentence and typing values.
                _readOnly = value;
                lookupConsSql.ReadOnly = _readOnly;
                gridConsSql.ReadOnly = _readOnly;
            }
        }

        [DefaultValue(false)]
        [Category("Contoso Controls")]
        public Boolean AutoLoadView
        {
            get { return lookupConsSql.AutoLoadView; }
            set { lookupConsSql.AutoLoadView = value; }
        }

        [Localizable(true)]
        [Category("Contoso Controls")]
        public String EmptyMessage
        {
            get { return labelEmptyMsg.Text; }
            set { labelEmptyMsg.Text = value; }
        }

        [DefaultValue(70)]
        [Category("Contoso Controls")]
        public int TextBoxWidth
        {
            get
            {
                return this.lookupConsSql.TextBoxWidth;
            }
            set
            {
                this.lookupConsSql.TextBoxWidth = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int CodColigada
        {
            get
            {
                // Returns -1 when the lookup holds no value for the key field; otherwise the value
                // is converted to an integer.
                return lookupConsSql.GetLookupResultData("GCONSSQL.CODCOLIGADA") != null ? Convert.ToInt32(lookupConsSql.GetLookupResultData("GCONSSQL.CODCOLIGADA")) : -1;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string CodAplicacao
        {
            get
            {
                return Convert.ToString(lookupConsSql.GetLookupResultData("APLICACAO"));
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string CodSentenca
        {
            get
            {
                // Convert.ToString turns a missing value into an empty string, which
                // lookupConsSql_AfterLookup treats as no selection.
                return Convert.ToString(lookupConsSql.GetLookupResultData("CODSENTENCA"));
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Titulo
        {
            get
            {
                return Convert.ToString(lookupConsSql.GetLookupResultData("TITULO"));
            }
        }

        /// <summary>
        /// Returns the wrapper built in the constructor; content serialization lets the designer
        /// save its inner settings even though the property has no setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Contoso Controls")]
        [Browsable(true)]
        public PropertyLabel Label
        {
            get
            {
                return _label;
            }
        }
        #endregion

        #region [Events]

        [Category("Contoso Controls")]
        [Description("Evento chamado anter de executar o lookup")]
        public event BeforeLookupEventHandler BeforeLookup;

        [Category("Contoso Controls")]
        [Description("Evento chamado após executar lookup de valores")]
        public event EventHandler AfterLookup;

        #endregion

        #region [Public methods]

        public void Clear()
        {
            lookupConsSql.Clear();
        }

        /// <summary>
        /// Builds the argument array from the grid rows in row order, parsing each VALOR by the
        /// Type stored in TIPO. DateTime, Decimal and Int32 are parsed with current-culture rules,
        /// and any other type is passed as the raw string. For example, an Int32 row with "12"
        /// yields 12, while "abc" raises the wrong-type message. Returns null when no table is
        /// bound.
        /// </summary>
        public Object[] GetParameters()
        {
            if (gridConsSql.DataSource == null)
                return null;

            ArrayList list = new ArrayList();
            foreach (DataRow row in ((DataTable)gridConsSql.DataSource).Rows)
            {
                String SValue = Convert.ToString(row["VALOR"]);
                // An empty value fails before the try block, so the missing-value message is not
                // replaced by the wrong-type one.
                if (String.IsNullOrEmpty(SValue))
                    throw new Exception(String.Format(Properties.Resources.SLibValidParametroDeveSerInformado, new Object[] { row["NOME"] }));
                try
                {
                    Type type = (Type)row["TIPO"];
                    if (type.UnderlyingSystemType.Equals(typeof(DateTime))) 
                        list.Add(DateTime.Parse(SValue));
                    else if (type.UnderlyingSystemType.Equals(typeof(Decimal))) 
                        list.Add(Decimal.Parse(SValue));
                    else if (type.UnderlyingSystemType.Equals(typeof(Int32))) 
                        list.Add(Int32.Parse(SValue));
                    else
                        list.Add(SValue);
                }
                catch
                {
                    // Any failure inside the try, including a TIPO cell that is not a Type, ends
                    // up as this message naming the parameter and its TIPODESC.
                    throw new Exception(String.Format(Properties.Resources.SLibValidParametroTipoIncorreto, new Object[] { row["NOME"], row["TIPODESC"] }));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns the bound table itself, so changes made to it show in the grid.
        /// </summary>
        public DataTable GetParametersTable()
        {
            if (gridConsSql.DataSource == null)
                return null;

            return (DataTable)gridConsSql.DataSource;
        }

        /// <summary>
        /// Validation errors from GetParameters stop the call before any server is created; with no
        /// parameter table, the argument array passed to ExecSQL is null.
        /// </summary>
        public DataTable GetDataTable()
        {
            Object[] AParameters = GetParameters();
            IRMSConsSQLExecServer manager = SOLRITRABroker.CreateServer<IRMSConsSQLExecServer>("SOLRITRAConsSQLExecServer");
            return manager.ExecSQL(CodColigada, CodAplicacao, CodSentenca, SOLRITRASession.Context.CodUsuario, AParameters);
        }
        #endregion

        #region [Private methods]

        /// <summary>
        /// Forwards the inner lookup's event with this control as sender, passing the same argument
        /// object.
        /// </summary>
        private void lookupConsSql_BeforeLookup(object sender, BeforeLookupEventArgs e)
        {
            if (BeforeLookup != null)
                BeforeLookup(this, e);
        }

        /// <summary>
        /// Resets the grid before raising AfterLookup, so handlers see the parameters of the newly
        /// chosen sentence. Both an empty selection and a sentence with no parameter rows leave the
        /// grid unbound and hidden.
        /// </summary>
        private void lookupConsSql_AfterLookup(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(CodSentenca))
            {
                gridConsSql.DataSource = null;
                ArrangeView();
            }
            else
            {
                IRMSConsSQLExecServer manager = SOLRITRABroker.CreateServer<IRMSConsSQLExecServer>("SOLRITRAConsSQLExecServer");
                DataTable dataTable = manager.GetSQLParameters(CodColigada, CodAplicacao, CodSentenca);
                if (dataTable.Rows.Count == 0)
                {
                    gridConsSql.DataSource = null;
                    ArrangeView();
                }
                else
                {
                    gridConsSql.DataSource = dataTable;
                    ArrangeView();
                    // Focus moves to the grid only when it can take it, so the user can type
                    // values right away.
                    if (gridConsSql.CanFocus)
                        gridConsSql.Focus();
                }
            }
            if (AfterLookup != null)
            {
                AfterLookup(this, e);
            }
        }

        /// <summary>
        /// Lets only the VALOR column be edited, matched on its data property name ignoring case;
        /// the row header column (index below zero) and an unbound grid are left alone.
        /// </summary>
        private void gridConsSql_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex < 0)
                return;
            if (gridConsSql.DataSource == null)
                return;
            e.Cancel = string.Compare(gridConsSql.Columns[e.ColumnIndex].DataPropertyName, "VALOR", true) != 0;
        }

        /// <summary>
        /// Hides the grid when nothing is bound, uncovering the empty-message label docked in the
        /// same area. Otherwise it sets up each server-supplied column by name, skipping any column
        /// that is absent.
        /// </summary>
        private void ArrangeView()
        {
            if (gridConsSql.DataSource == null)
            {
                gridConsSql.Visible = false;

            }
            else
            {
	            // TIPO holds the Type object that GetParameters reads, so it stays in the table
	            // but is never shown.
	            DataGridViewColumn TIPO = gridConsSql.Columns["TIPO"];
	            if(TIPO != null)
	                TIPO.Visible = false;
	
	            DataGridViewColumn NOME = gridConsSql.Columns["NOME"];
	            if(NOME != null)
	            {
	                NOME.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
	                NOME.DisplayIndex = 0;
	            }
	
	            DataGridViewColumn TIPODESC = gridConsSql.Columns["TIPODESC"];
	            if(TIPODESC != null)
	            {
	                // Shown only when MostraTipoParametro is set; NOME fills the spare width as
	                // the first column, and this one sits second at a fixed 75 pixels.
	                TIPODESC.Visible = MostraTipoParametro;
	                TIPODESC.HeaderText = "Tipo";
	                TIPODESC.Width = 75;
	                TIPODESC.DisplayIndex = 1;
	            }
	
	            DataGridViewColumn VALOR = gridConsSql.Columns["VALOR"];
	            if(VALOR != null)
	                VALOR.Width = 100;
	
	            gridConsSql.Visible = true;
            }
        }

        public void SetLookupValues(params Object[] Values)
        {
            lookupConsSql.SetLookupValues(Values);
        }

        #endregion
    }
}
