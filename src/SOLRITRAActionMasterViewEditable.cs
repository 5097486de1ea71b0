using System;
using System.Windows.Forms;
using CyroTro;
using CyroTro.WinForms.Properties;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Ação de alto nível para formulários do tipo mestre/visualização
    /// com suporte a edição online.
    /// </summary>
    [ActionInfo(typeof(Resources), "SLibCaptionActionVisao", "G", 0)]
    public class SOLRITRAActionMasterViewEditable: SOLRITRAActionMasterView
    {
        private Boolean _allowEditOnlyNew = false;
        /// <summary>
        /// Defaults: every edit mode is allowed, inserts go through a dialog, and custom editors
        /// are off.
        /// </summary>
        private Boolean _showDialogOnInsert = true;
        private Boolean _showCustomEditors = false;

        /// <summary>
        /// Aponta qual o tipo de edição será possibilitada ao usuário true=somente inserção, false=todos os modos possíveis
        /// </summary>
        public Boolean AllowEditOnlyNew
        {
            get { return _allowEditOnlyNew; }
            set { _allowEditOnlyNew = value; }
        }

        /// <summary>
        /// Informa se os valores poderão ser editados na propria grid ou se abirá um dialog
        /// </summary>
        public Boolean ShowDialogOnInsert
        {
            get { return _showDialogOnInsert; }
            set { _showDialogOnInsert = value; }
        }

        /// <summary>
        /// Booleano repassado ao formulário que indica se os editores customizados dos campos da tela serão habilitados.
        /// </summary>
        public Boolean ShowCustomEditors
        {
            get { return _showCustomEditors; }
            set { _showCustomEditors = value; }
        }

        protected override SOLRITRAFormView CreateFormView()
        {
            // ShowCustomEditors is copied into the form when it is created. Changing the property
            // later only affects forms created afterwards.
            return new SOLRITRAFormMasterViewEditable() { ShowCustomEditors = _showCustomEditors };
        }

        /// <summary>
        /// Metodo que valida as alteração que foram feitas na linha da grid
        /// </summary>
        public virtual void OnValidateRow(SOLRITRABindingSource bindingSource, ValidateRowEventArgs e)
        {
            // The base accepts every row. An override sets e.Valid to false to reject the edited
            // row.
            e.Valid = true;
        }

        /// <summary>
        /// Metodo generico que executa antes de abrir o form de lookup na grid
        /// </summary>
        public virtual void BeforeLookupOnGrid(Object sender, BeforeLookupEventArgs e)
        {

        }

        /// <summary>
        /// Metodo generico que executa depois de abrir o form de lookup na grid
        /// </summary>
        public virtual void AfterLookupOnGrid(Object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Metodo generico que executa quando um valor é mudado na grid
        /// </summary>
        public virtual void OnCellValueChanged(SOLRITRABindingSource bindingSource, CellValueChangedEventArgs e)
        {

        }

        /// <summary>
        /// Metodo que insere os valores padrões nas colunas da grid
        /// </summary>
        public virtual void OnRowInserted(SOLRITRABindingSource bindingSource, int rowIndex)
        {
            //metodo virtual para ser implementado em cada form o codigo que insere os
            //valores padrões nas colunas da grid
        }

        /// <summary>
        /// Metodo generico que executa quando o checkBox é checado
        /// </summary>
        public virtual void CheckedChanged(SOLRITRABindingSource bindingSource, CheckEdit checkBox, string columnName)
        {
        }
    }
}
