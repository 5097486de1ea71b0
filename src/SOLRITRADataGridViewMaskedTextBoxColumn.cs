using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    #region SOLRITRADataGridViewMaskedTextBoxColumn
    /// <summary>
    /// DataGridViewColumn para o SOLRITRADataGridView, utilizada para criar colunas
    /// que utilizaram o editor SOLRITRAMaskedTextBox
    /// </summary>
    public class SOLRITRADataGridViewMaskedTextBoxColumn : DataGridViewColumn
    {
        /// <summary>
        /// Empty until assigned, which matches the DefaultValue declared on Mask, so the designer
        /// does not serialize an unchanged mask.
        /// </summary>
        string mask = "";
        /// <summary>
        /// Starts as '_', the value named in the DefaultValue attribute, so the designer does not
        /// serialize an unchanged prompt character.
        /// </summary>
        char promptChar = '_';
        Type validatingType;
        /// <summary>
        /// Construtor da coluna
        /// </summary>
        public SOLRITRADataGridViewMaskedTextBoxColumn()
            : base(new SOLRITRADataGridViewMaskedTextBoxCell())
        { }

        /// <summary>
        /// Máscara a ser utilizada pelo SOLRITRAMaskedTextBox da célula
        /// </summary>
        /// <example>
        /// <table cellpadding="5" width="90%">
        /// <tr>
        /// <td valign="top"><b>Valor</b></td>
        /// <td valign="top"><b>Significado</b></td>
        /// </tr>
        /// <tr>
        /// <td valign="top">0</td>
        /// <td valign="top">Dígito obrigatório.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top">9</td>
        /// <td valign="top">Dígito ou um espaço em branco, opcional.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top">#</td>
        /// <td valign="top">Dígito ou um espaço em branco, opcional. Se esse elemento de máscara for omitido, qualquer espaço em branco na coleção remete na cadeia de caracteres de saída. Sinais de mais (+) e menos (-) também não são aceitos.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top">L</td>
        /// <td valign="top">Caractere alfabético obrigatório. O método <see cref="Char.IsLetter Method"/> é usado para validação e, portanto, os caracteres alfabéticos de todos os alfabetos são aceitos.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top">?</td>
        /// <td valign="top">Caractere alfabético opcional. O método <see cref="Char.IsLetter Method"/> é usado para validação e, portanto, os caracteres alfabéticos de todos os alfabetos são aceitos.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top">&amp;</td>
        /// <td valign="top">Caractere obrigatório. Isso inclui os caracteres em qualquer alfabeto que é pontuação ou um símbolo.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top">C</td>
        /// <td valign="top">Caractere opcional. Isso inclui os caracteres de qualquer alfabeto que é pontuação ou um símbolo.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top">A</td>
        /// <td valign="top">Caractere alfanumérico obrigatório. Se o parâmetro <paramref name="allowPromptAsInput"/> para uma chamada <see cref="M:System.Windows.Forms.MaskedTextBox.#ctor"/> estiver definido como false, um caractere prompt (definido pela propriedade <see cref="PromptChar Property"/>) não será considerado válido.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top">a</td>
        /// <td valign="top">Caractere alfanumérico opcional. Se o parâmetro <paramref name="allowPromptAsInput"/> para uma chamada <see cref="M:System.Windows.Forms.MaskedTextBox.#ctor"/> estiver definido como false, um caractere prompt (definido pela propriedade <see cref="PromptChar Property"/>) não será considerado válido.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top"></td>
        /// <td valign="top">Substituto específico da localidade. A cultura atual definida em <see cref="System.Windows.Forms.Control.CurrentThread"/> determina o caractere substituto.</td>
        /// </tr>
        /// <tr>
        /// <td valign="top">\</td>
        /// <td valign="top">Sinal de escape. Torna um caractere de máscara em um literal de máscara. O caractere de escape em si é usado somente se ele for seguido por um caractere não-máscara não válido, como a barra invertida.</td>
        /// </tr>
        /// </table>
        /// </example>
        [Category("GARMEREL Sistemas")]
        [Description("Máscara utilizada pelo componente SOLRITRAMaskedTextBox")]
        [DefaultValue("")]
        public virtual string Mask
        {
            get
            {
                return mask;
            }
            set
            {
                // Assigning the same mask again does nothing, so cells are not walked on repeated
                // sets.
                if (mask != value)
                {
                    mask = value;

                    // The template is updated first so rows added later copy the new mask; the
                    // loop that follows updates rows that already exist.
                    SOLRITRADataGridViewMaskedTextBoxCell cell = (SOLRITRADataGridViewMaskedTextBoxCell)this.CellTemplate;
                    cell.Mask = value;

                    // A column not yet added to a grid has no rows, so only the template is
                    // updated in that case.
                    if (this.DataGridView != null &&
                        this.DataGridView.Rows != null)
                    {
                        DataGridViewCell dataCell;
                        // Enumerating Rows returns each row in turn, which can unshare shared
                        // rows; PromptChar and ValidatingType instead read rows by index through
                        // SharedRow.
                        foreach (DataGridViewRow row in this.DataGridView.Rows)
                        {
                            dataCell = row.Cells[this.Index];
                            // Set the cell's property if it is in the correct row.
                            if (dataCell is SOLRITRADataGridViewMaskedTextBoxCell)
                            {
                                cell = (SOLRITRADataGridViewMaskedTextBoxCell)dataCell;
                                cell.Mask = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Caractere de Prompt a ser utilizado pelo SOLRITRAMaskedTextBox da célula
        /// </summary>
        [DefaultValue('_')]
        [Category("GARMEREL Sistemas")]
        [Description("Caractere de Prompt a ser utilizado")]
        public virtual char PromptChar
        {
            get
            {
                return promptChar;
            }
            set
            {
                // Equal value leaves template and rows untouched.
                if (promptChar != value)
                {
                    promptChar = value;

                    // Cache this for later cells created by sharing.
                    SOLRITRADataGridViewMaskedTextBoxCell cell = (SOLRITRADataGridViewMaskedTextBoxCell)this.CellTemplate;
                    cell.PromptChar = value;

                    if (this.DataGridView != null &&
                        this.DataGridView.Rows != null)
                    {
                        DataGridViewCell dataCell;
                        // The count is read once; rows added while the loop runs are not visited,
                        // but they receive the value from the template.
                        int count = this.DataGridView.Rows.Count;
                        for (int index = 0; index < count; index++)
                        {
                            // SharedRow returns the row without unsharing it, so a shared cell
                            // updated here changes every row that shares it.
                            dataCell = this.DataGridView.Rows.SharedRow(index).Cells[this.Index];
                            // Set the cell's property if it is in the correct column.
                            if (dataCell is SOLRITRADataGridViewMaskedTextBoxCell)
                            {
                                cell = (SOLRITRADataGridViewMaskedTextBoxCell)dataCell;
                                cell.PromptChar = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tipo de validação para a entrada do texto utilizado pelo SOLRITRAMaskedTextBox
        /// </summary>
        public virtual Type ValidatingType
        {
            get
            {
                return validatingType;
            }
            set
            {
                // Types are compared by reference; setting the same Type again does nothing.
                if (validatingType != value)
                {
                    // Cache this for later cells created by sharing.
                    validatingType = value;
                    SOLRITRADataGridViewMaskedTextBoxCell cell = (SOLRITRADataGridViewMaskedTextBoxCell)this.CellTemplate;
                    cell.ValidatingType = value;
                    if (this.DataGridView != null &&
                        this.DataGridView.Rows != null)
                    {
                        DataGridViewCell dataCell;
                        int count = this.DataGridView.Rows.Count;
                        for (int index = 0; index < count; index++)
                        {
                            dataCell = this.DataGridView.Rows.SharedRow(index).Cells[this.Index];
                            // Set the cell's property if it is in the correct column.
                            if (dataCell is SOLRITRADataGridViewMaskedTextBoxCell)
                            {
                                cell = (SOLRITRADataGridViewMaskedTextBoxCell)dataCell;
                                cell.ValidatingType = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Célula utilizada pela coluna. Ela só pode ser do tipo SOLRITRADataGridViewMaskedTextBoxCell
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is a SOLRITRADataGridViewMaskedTextBoxCell.
                if ((value != null) &&
                    !(value is SOLRITRADataGridViewMaskedTextBoxCell))
                {
                    string message = Resources.SLibInfoTipoCelulaClasseHerdadaSOLRITRAMaskedTextBoxCell;
                    throw new InvalidCastException(message);
                }
                base.CellTemplate = value;
            }
        }

        /// <summary>
        /// Retorna uma cópia da coluna
        /// </summary>
        /// <returns>Copia da coluna</returns>
        public override object Clone()
        {
            // base.Clone copies the column but not these fields, so they are assigned again.
            SOLRITRADataGridViewMaskedTextBoxColumn col = (SOLRITRADataGridViewMaskedTextBoxColumn)base.Clone();
            
            // These setters also push the values into the cloned template; a freshly cloned column
            // has no grid, so no rows are visited.
            col.Mask = mask;
            col.PromptChar = promptChar;
            col.ValidatingType = validatingType;

            return col;
        }
    } 
    #endregion
}
