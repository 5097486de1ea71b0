/*
 * Builds a record view's items from the user-defined field definitions of the source table.
 * LoadFields reads the definitions for the session's company, the bound table name and the
 * application code. It turns each active definition into a plain or lookup item, and creates the
 * detail row when the master row is new. It runs when the application code is set, when a binding
 * source is hooked and when the control is created, and does nothing until a source with a table
 * and a non-empty code both exist.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyroTro.Utils;
using CyroTro.Client;

namespace CyroTro.WinForms
{
    public class SOLRITRAUserFieldsView : SOLRITRARecordView
    {

        private SOLRITRAUserFields _items;

        /// <summary>
        /// Hides the base Items: this list holds the field definitions, while base.Items holds the
        /// items built from them.
        /// </summary>
        public new SOLRITRAUserFields Items
        {
            get
            {
                if (_items == null)
                    _items = new SOLRITRAUserFields(SOLRITRASession.Context);
                return _items;
            }
        }

        public string CodAplicacao
        {
            get { return Items.CodAplicacao; }
            set
            {
                Items.CodAplicacao = value;
                LoadFields();
            }
        }

        public void LoadFields()
        {
            // Returns early in the designer and until both a table and an application code exist,
            // so any of the three triggers may fire first.
            if (ControlUtils.DesignMode(this) || (BindingSource == null) || (BindingSource.Table == null) || String.IsNullOrEmpty(CodAplicacao))
                return;

            Items.CodColigada = SOLRITRASession.Context.CodColigada;
            Items.TableName = BindingSource.Table.TableName;
            Items.LoadFields();
            UserFieldsToViewFields();
            // A detached master row is new, so the detail row is created now instead of waiting
            // for a master event.
            if (BindingSource.MasterBindingSource != null)
                if (BindingSource.MasterBindingSource.Row != null)
                    if (BindingSource.MasterBindingSource.Row.RowState == DataRowState.Detached)
                        InsertUserField();
        }

        protected override void WireBindingSource()
        {
            base.WireBindingSource();
            LoadFields();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            LoadFields();
        }

        public override void RefreshView()
        {
            // Items are rebuilt from the loaded definitions before the base lays them out.
            UserFieldsToViewFields();
            base.RefreshView();
        }

        private void UserFieldsToViewFields()
        {
            // The update bracket lets the final EndUpdate lay out the grid once, after the whole
            // list has been rebuilt.
            BeginUpdate();
            try
            {
                base.Items.Clear();
                foreach (SOLRITRAUserField field in Items)
                {
                    if (field.Active)
                    {
                        // Fields with no lookup table become plain items; field types with no case
                        // here keep the item's default type.
                        if (field.LookupTable == "")
                        {
                            SOLRITRARecordViewItem item = new SOLRITRARecordViewItem();
                            switch (field.FieldType)
                            {
                                case SOLRITRAUserFieldType.Date:
                                    item.Type = SOLRITRARecordViewItemType.Date;
                                    break;
                                case SOLRITRAUserFieldType.Integer:
                                    item.Type = SOLRITRARecordViewItemType.Integer;
                                    break;
                                case SOLRITRAUserFieldType.Float:
                                    item.Type = SOLRITRARecordViewItemType.Float;
                                    break;
                                case SOLRITRAUserFieldType.Memo:
                                    item.Type = SOLRITRARecordViewItemType.Memo;
                                    break;
                                case SOLRITRAUserFieldType.DateTime:
                                    item.Type = SOLRITRARecordViewItemType.DateTime;
                                    break;
                                default:
                                    break;
                            }
                            item.Name = field.FieldName;
                            item.Caption = field.Caption;
                            item.DefaultValue = field.DefaultValue;
                            item.Size = field.Size;
                            base.Items.Add(item);
                        }
                        else
                        {
                            SOLRITRARecordViewLookupItem item = new SOLRITRARecordViewLookupItem();
                            item.Name = field.FieldName;
                            item.Caption = field.Caption;
                            item.DefaultValue = field.DefaultValue;
                            item.Size = field.Size;
                            // Every lookup field uses the same action, key field and display
                            // field; fields differ only in their company, application and table
                            // constants.
                            item.LookupAction = "SOLRITRAUserFieldsConsistAction";
                            item.KeyField = "CODCLIENTE";
                            item.DisplayField = "DESCRICAO";
                            item.LookupKeyConst.Add("CODCOLIGADA", field.LookupTableColigada);
                            item.LookupKeyConst.Add("APLICACAO", field.LookupTableAplicacao);
                            item.LookupKeyConst.Add("CODTABELA", field.LookupTable);
                            item.OwnerData = "GCONSIST";
                            base.Items.Add(item);
                        }
                        // The caption is also stored on the column itself. A field whose name
                        // matches no column gets only the item.
                        DataColumn col = BindingSource.Table.Columns[field.FieldName];
                        if (col != null)
                            DataProps.SetProps(col, ColProps.Caption, field.Caption);
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }
    }
}
