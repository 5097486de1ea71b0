/*
 * Lets a SOLRITRADataGridView add, remove and rename its columns through the form designer. At
 * design time a new column is added to the designer host's container and then given a site name
 * built from its data property and column type. Renaming retries with a numeric suffix when the
 * site rejects a name. When the grid has no site or is not in design mode, the add and remove
 * methods do nothing.
 */
using System;
using System.Collections.Generic;

namespace CyroTro.WinForms
{
    public class SOLRITRADataGridViewUtils
    {
        private readonly SOLRITRADataGridView _dataGridView;
        private System.ComponentModel.Design.IDesignerHost _designerHost = null;
        /// <summary>
        /// Throws when no grid is given, so the other members use _dataGridView without checking it
        /// for null.
        /// </summary>
        public SOLRITRADataGridViewUtils(SOLRITRADataGridView dataGridView)
        {
            if (dataGridView == null)
                throw new Exception(Properties.Resources.SLibErrorClasseSOLRITRADataGridViewUtilsDeveReceberSOLRITRADataGridView);

            _dataGridView = dataGridView;
        }
        public System.ComponentModel.Design.IDesignerHost DesignerHost
        {
            get
            {
                // The host is looked up from the grid's site on first use and then cached. It
                // stays null while the grid has no site, and a later read retries the lookup.
                if (_designerHost == null)                
                    if(_dataGridView.Site != null)
                       _designerHost = _dataGridView.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;

                return _designerHost;                
            }
        }
        public void DesignerAddColumn(System.Windows.Forms.DataGridViewColumn newColumn)
        {
            DesignerAddColumn(newColumn, null);
        }
        public void DesignerAddColumn(System.Windows.Forms.DataGridViewColumn newColumn, string newName)
        {
            if (_dataGridView.Site != null)
                if (_dataGridView.Site.DesignMode)
                {
                    try
                    {
                        DesignerHost.Container.Add(newColumn);

                        // O DataGrid não deixa adicionar 2 colunas com o mesmo name, então usa o DataPropertyName como name predefinido
                        string newClassName = newColumn.GetType().FullName;
                        // Keeps only the short type name, so
                        // "System.Windows.Forms.DataGridViewTextBoxColumn" becomes
                        // "DataGridViewTextBoxColumn".
                        newClassName = newClassName.Substring(newClassName.LastIndexOf(".") + 1);

                        if (string.IsNullOrEmpty(newName))
                        {
                            if (!string.IsNullOrEmpty(newColumn.DataPropertyName))
                            {
                                newName = newColumn.DataPropertyName + newClassName;
                                // For example, DataPropertyName "Preco" on a
                                // DataGridViewTextBoxColumn gives
                                // "PrecoDataGridViewTextBoxColumn", then
                                // "precoDataGridViewTextBoxColumn".
                                newName = newName.Substring(0, 1).ToLower() + newName.Substring(1); // coloca a primeira letra em minúscula
                            }
                            else
                                newName = newColumn.Name;
                        }

                        // The column only has a site after the container Add above, so the rename
                        // must come after it.
                        DesignerRenameComponent(newColumn.Site, newName);
                    }
                    catch(Exception ex)
                    {
                        // Designer errors are shown to the user instead of propagating to the
                        // caller.
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                    }

                }
        }
        public void DesignerRemoveColumn(System.Windows.Forms.DataGridViewColumn oldColumn)
        {
            if (_dataGridView.Site != null)
                if (_dataGridView.Site.DesignMode)
                {
                    try
                    {
                        DesignerHost.Container.Remove(oldColumn);
                    }
                    catch(Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                    }
                }
        }
        public void DesignerRenameComponent(System.ComponentModel.ISite site, string name)
        {
            DesignerComponentRename(site, name, 0);
        }
        private void DesignerComponentRename(System.ComponentModel.ISite site, string name, int auxCount)
        {
            try
            {
                if (auxCount > 0)
                    site.Name = name + auxCount.ToString();
                else
                    site.Name = name;
            }
            catch
            {
                auxCount++;

                // If "x" is taken, the method tries "x1", "x2" and so on. When "x50" also fails,
                // the next failure rethrows the site's exception to the caller.
                if (auxCount > 50) // não pode ficar em um loop infinito, depois 50 tentativas sai fora 
                    throw;

                DesignerComponentRename(site, name, auxCount);
            }
        }
    }
}
