/*
 * Exercises the bound edit controls, grids, binding source and record view against the in-memory
 * CLIENTE table built by Clientes. The controls are expected to pick up the column metadata
 * (labels, lengths, masks, list items, time type) once they are bound and their form is shown.
 * Each test builds its own table and binding source, places the controls on a form from Host, adds
 * bindings and calls Show. It then moves the binding source or sets text, and checks what the
 * controls display, refuse or write back. Protected handlers such as OnValidating and OnKeyDown
 * are reached by reflection, and any warning box they open is closed and captured through
 * ModalDialogs.CloseNext.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
    /// <summary>
    /// The edit controls bound through SOLRITRABindingSource to a table whose columns carry
    /// metadata (DataProps), and their validation and formatting rules.
    /// </summary>
    public class ControlsTests
    {
        /// <summary>
        /// Builds a two-row table keyed on CODIGO. Ana is active, VIP, with a balance of -30 and a
        /// birth date; Bia is inactive, not VIP, with 135 and a null date. Moving from the first
        /// row to the second therefore exercises both values of each column.
        /// </summary>
        private static DataTable Clientes()
        {
            DataTable t = new DataTable("CLIENTE");
            t.Columns.Add("CODIGO", typeof(int));
            t.PrimaryKey = new[] { t.Columns["CODIGO"] };
            DataColumn nome = t.Columns.Add("NOME", typeof(string));
            // NOME rejects null, and the first test expects a box bound to it to show its label as
            // required.
            nome.AllowDBNull = false;
            DataProps.SetProps(nome, ColProps.Label, "Nome do cliente", ColProps.Length, 40);
            DataProps.SetProps(t.Columns.Add("CEP", typeof(string)), ColProps.Mask, "00000-000");
            DataProps.SetProps(t.Columns.Add("SITUACAO", typeof(string)), ColProps.ControlType, ControlType.List,
                ColProps.ListItems, "Ativo;Inativo", ColProps.ListValues, "A;I");
            DataProps.SetProps(t.Columns.Add("VIP", typeof(string)), ColProps.ListValues, "S;N");
            // SALDOHORAS holds whole minutes shown as an hours amount: -30 is expected as -00:30,
            // and 135 (2 h 15 min) as 02:15.
            DataProps.SetProps(t.Columns.Add("SALDOHORAS", typeof(int)), ColProps.ControlType, ControlType.RMSTIMEPROV,
                ColProps.TYPE_TIME, TypeTime.Amount);
            t.Columns.Add("NASCIMENTO", typeof(DateTime));
            t.Rows.Add(1, "Ana", "01001-000", "A", "S", -30, new DateTime(1990, 5, 17));
            t.Rows.Add(2, "Bia", "20040-002", "I", "N", 135, DBNull.Value);
            // AcceptChanges leaves both rows Unchanged, so only edits made by a test count as
            // pending changes.
            t.AcceptChanges();
            return t;
        }

        /// <summary>
        /// A form holding the controls; bind them, then Show it, as a designer form does.
        /// </summary>
        private static Form Host(params Control[] controls)
        {
            Form form = new Form();
            form.ShowInTaskbar = false;
            form.Controls.AddRange(controls);
            return form;
        }

        /// <summary>
        /// Runs the control's validation; returns whether it refused, and the warning box it showed
        /// (closed at once; null when none).
        /// </summary>
        private static bool Refuses(Control control, out string warning)
        {
            CancelEventArgs e = new CancelEventArgs();
            // Reflection reaches the protected OnValidating of the concrete control type;
            // afterwards e.Cancel carries the refusal.
            warning = ModalDialogs.CloseNext(() => control.GetType().GetMethod("OnValidating", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e }));
            return e.Cancel;
        }

        [Fact]
        public void TextAndMaskedBoxes_TakeCaptionLengthMaskAndReadOnlyFromMetadata_AndFollowTheBindingSource()
        {
            SOLRITRABindingSource bs = new SOLRITRABindingSource { DataSource = Clientes() };
            SOLRITRATextBox nome = new SOLRITRATextBox();
            SOLRITRAMaskedTextBox cep = new SOLRITRAMaskedTextBox();
            SOLRITRATextBoxButton botao = new SOLRITRATextBoxButton();
            using (Form form = Host(nome, cep, botao))
            {
                // The text box and masked box are bound before Show and the button box after it,
                // and all three are still expected to take the column caption.
                nome.DataBindings.Add("Text", bs, "NOME");
                cep.DataBindings.Add("Text", bs, "CEP");
                form.Show();
                botao.DataBindings.Add("Text", bs, "NOME");

                Assert.Equal("Nome do cliente", nome.Label.Caption);
                Assert.Equal("Nome do cliente", botao.Label.Caption);
                Assert.True(nome.Label.Required);
                Assert.Equal(40, nome.MaxLength);
                Assert.Equal("00000-000", cep.Mask);
                Assert.Equal("Ana", nome.Text);

                bs.MoveNext();
                Assert.Equal("Bia", nome.Text);
                Assert.Equal("20040-002", cep.Text);

                // ProtectControls is expected to follow the binding source's TableReadOnly: the
                // first call leaves NOME editable, and the second call, after TableReadOnly is
                // set, locks it.
                SOLRITRAControls.ProtectControls(form);
                Assert.False(nome.ReadOnly);
                bs.TableReadOnly = true;
                SOLRITRAControls.ProtectControls(form);
                Assert.True(nome.ReadOnly);
            }
        }

        [Fact]
        public void ValueValidation_RefusesTextThatIsNotOfTheColumnType_AndMaskedTextThatDoesNotFitTheMask()
        {
            DataTable t = Clientes();
            SOLRITRABindingSource bs = new SOLRITRABindingSource { DataSource = t };
            SOLRITRATextBox codigo = new SOLRITRATextBox();
            SOLRITRAMaskedTextBox cep = new SOLRITRAMaskedTextBox();
            using (Form form = Host(codigo, cep))
            {
                codigo.DataBindings.Add("Text", bs, "CODIGO");
                cep.DataBindings.Add("Text", bs, "CEP");
                form.Show();

                KeyPressEventArgs letter = new KeyPressEventArgs('x');
                // On a box bound to the integer CODIGO column, a letter is marked Handled, so the
                // key never reaches the text.
                ControlUtils.ValidateKeyPress(codigo, letter);
                Assert.True(letter.Handled);

                // Setting Text directly bypasses the key filter, so "12x" reaches validation,
                // which refuses it and shows a warning.
                codigo.Text = "12x";
                codigo.GetType().GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(codigo, new object[] { new KeyEventArgs(Keys.X) });
                string warning;
                Assert.True(Refuses(codigo, out warning));
                Assert.NotNull(warning);

                // Text that breaks the mask stays visible without the mask, marked as an error.
                cep.Text = "ABC";
                Assert.Equal("ABC", cep.Text);
                Assert.Equal("", ((MaskedTextBox)cep).Mask);
                // The error provider is a private field, so reflection reads it to check the
                // message set for the box.
                SOLRITRAErrorProvider errors = (SOLRITRAErrorProvider)typeof(SOLRITRAMaskedTextBox).GetField("_errorProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cep);
                Assert.Equal("O valor não corresponde à máscara.", errors.ErrorText);
                Assert.True(Refuses(cep, out warning));
            }
        }

        [Fact]
        public void TimeBox_ShowsMinutesAsHours_KeepsTheSignOfShortNegativeAmounts_AndRefusesAnInvalidTime()
        {
            SOLRITRABindingSource bs = new SOLRITRABindingSource { DataSource = Clientes() };
            SOLRITRATimeTextBox saldo = new SOLRITRATimeTextBox();
            SOLRITRATimeTextBox hora = new SOLRITRATimeTextBox { TimeType = SOLRITRATimeTextBox.TypeTime.TimeOfDay };
            using (Form form = Host(saldo, hora))
            {
                saldo.DataBindings.Add("Text", bs, "SALDOHORAS");
                form.Show();
                // The box was created with the default type and switches to HoursAmount from the
                // column's TYPE_TIME metadata once it is bound and shown.
                Assert.Equal(SOLRITRATimeTextBox.TypeTime.HoursAmount, saldo.TimeType);
                // Trim allows for padding in the formatted text. The short negative amount keeps
                // its minus sign even though its hour part is zero.
                Assert.Equal("-00:30", saldo.Text.Trim());
                bs.MoveNext();
                Assert.Equal("02:15", saldo.Text.Trim());

                string warning;
                // As a time of day, 2310 passes and 2510 is refused with a warning; the two differ
                // only in the first pair of digits (23 against 25).
                hora.Text = "2310";
                Assert.False(Refuses(hora, out warning));
                hora.Text = "2510";
                Assert.True(Refuses(hora, out warning));
                Assert.NotNull(warning);
            }
        }

        [Fact]
        public void CodeBox_CompletesEachGroupWithZeros()
        {
            // With mask 99-9999, the second group of "12-34" has two digits of four. Validation
            // accepts it and left-pads the group to 0034, giving 12-0034.
            SOLRITRACodeTextBox code = new SOLRITRACodeTextBox { InputMask = "99-9999", Text = "12-34" };
            string warning;
            Assert.False(Refuses(code, out warning));
            Assert.Equal("12-0034", code.Text);
        }

        [Fact]
        public void ListControls_FillTheirListsFromMetadata_AndShowTheBoundValue()
        {
            SOLRITRABindingSource bs = new SOLRITRABindingSource { DataSource = Clientes() };
            SOLRITRAComboBox situacao = new SOLRITRAComboBox();
            SOLRITRACheckBox vip = new SOLRITRACheckBox();
            SOLRITRARadioGroup radio = new SOLRITRARadioGroup();
            using (Form form = Host(situacao, vip, radio))
            {
                // The combo binds SelectedValue and shows the ListItems text. The check box and
                // radio group bind Value to the stored codes; VIP has only ListValues S;N, which
                // the check box maps to checked and unchecked.
                situacao.DataBindings.Add("SelectedValue", bs, "SITUACAO");
                vip.DataBindings.Add("Value", bs, "VIP");
                radio.DataBindings.Add("Value", bs, "SITUACAO");
                form.Show();

                Assert.Equal(new object[] { "Ativo", "Inativo" }, new object[] { situacao.Items[0], situacao.Items[1] });
                Assert.Equal("Ativo", situacao.Text);
                Assert.True(vip.Checked);
                // The radio group creates one button per list item, two for Ativo;Inativo, in list
                // order, so index 0 is A and index 1 is I.
                Assert.Equal(2, radio.Controls.Count);
                Assert.True(((RadioButton)radio.Controls[0]).Checked);

                bs.MoveNext();
                Assert.Equal("Inativo", situacao.Text);
                Assert.False(vip.Checked);
                Assert.True(((RadioButton)radio.Controls[1]).Checked);

                // Checking the box writes the first list value, S, back through Value.
                vip.Checked = true;
                Assert.Equal("S", vip.Value);
            }
        }

        [Fact]
        public void DatePicker_ShowsTheBoundDate_AndAnEmptyDateAsNull()
        {
            SOLRITRABindingSource bs = new SOLRITRABindingSource { DataSource = Clientes() };
            SOLRITRADateTimePicker data = new SOLRITRADateTimePicker();
            using (Form form = Host(data))
            {
                data.DataBindings.Add("Value", bs, "NASCIMENTO");
                form.Show();
                Assert.Equal(new DateTime(1990, 5, 17), data.Value);
                bs.MoveNext();
                // Bia's null NASCIMENTO comes through as DBNull.Value rather than as a DateTime.
                Assert.Equal(DBNull.Value, data.Value);
            }
        }
        [Fact]
        public void Grid_ArrangesItsColumnsFromMetadata_AndTheCheckListKeepsItsCheckedRows()
        {
            DataTable t = Clientes();
            // The Caption metadata sets the grid header text, and Visible false hides the VIP
            // column.
            DataProps.SetProps(t.Columns["NOME"], ColProps.Caption, "Nome");
            DataProps.SetProps(t.Columns["VIP"], ColProps.Visible, false);
            SOLRITRABindingSource bs = new SOLRITRABindingSource { DataSource = t };
            SOLRITRADataGridCheckList grid = new SOLRITRADataGridCheckList();
            using (Form form = Host(grid))
            {
                grid.DataSource = bs;
                form.Show();

                Assert.Equal("Nome", grid.Columns["NOME"].HeaderText);
                // Um clique no cabeçalho ordena pela coluna e a marca.
                typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid,
                    new object[] { new DataGridViewCellMouseEventArgs(grid.Columns["NOME"].Index, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
                // The sort mark is a numbered suffix, here (1) for the only column clicked.
                Assert.Equal("Nome (1)", grid.Columns["NOME"].HeaderText);
                Assert.False(grid.Columns["VIP"].Visible);
                // SITUACAO, with ControlType.List, becomes a combo column. CEP, with a mask,
                // becomes a masked text column that keeps that mask.
                Assert.IsType<DataGridViewComboBoxColumn>(grid.Columns["SITUACAO"]);
                Assert.IsType<SOLRITRADataGridViewMaskedTextBoxColumn>(grid.Columns["CEP"]);
                Assert.Equal("00000-000", ((SOLRITRADataGridViewMaskedTextBoxColumn)grid.Columns["CEP"]).Mask);

                // Rows are checked by their DataRow, and CheckedRows returns exactly the rows
                // added, here only Bia.
                grid.AddCheckedRow(t.Rows[1]);
                Assert.True(grid.HasCheckedRows);
                Assert.Equal(new[] { t.Rows[1] }, grid.CheckedRows);
            }
        }

        [Fact]
        public void Grid_AddsAListRowOnlyWhenTheUserEntersItsNewRow_AndDropsItLeftUntouched()
        {
            DataTable t = Clientes();
            SOLRITRADataGridView grid = new SOLRITRADataGridView();
            // The plain TextBox gives the form another control to hold focus, so the grid starts
            // without it.
            using (Form form = Host(new TextBox(), grid))
            {
                grid.DataSource = t;
                form.Show();
                // The CurrencyManager the grid binds through counts the list's rows, including an
                // added new row.
                CurrencyManager list = (CurrencyManager)grid.BindingContext[t];

                // A lista refeita por código (a grade sem o foco) não ganha linha.
                t.Clear();
                t.Rows.Add(3, "Carla");
                Assert.Equal(1, list.Count);

                form.Activate();
                grid.Focus();
                // Entering the grid's new row adds a pending row to the list (count 2). Moving
                // back to row 0 without typing drops it again (count 1).
                grid.CurrentCell = grid[0, grid.NewRowIndex];
                Assert.Equal(2, list.Count);
                grid.CurrentCell = grid[0, 0];
                Assert.Equal(1, list.Count);
            }
        }

        [Fact]
        public void BindingSource_InsertsPostsAndSaves_AndKnowsWhenThereAreChanges()
        {
            DataTable t = Clientes();
            SOLRITRABindingSource bs = new SOLRITRABindingSource { DataSource = t };
            // Insert starts a row that is not yet in the table, so its state is Detached, yet
            // HasChanges already reports it.
            bs.Insert();
            Assert.Equal(DataRowState.Detached, bs.Row.RowState);
            Assert.True(bs.HasChanges());
            bs.SetFieldValue("CODIGO", 3);
            bs.SetFieldValue("NOME", "Carla");
            // Save adds the row to the table, giving three rows, and clears the pending changes.
            bs.Save();
            Assert.False(bs.HasChanges());
            Assert.Equal(3, t.Rows.Count);
            Assert.Equal(new object[] { 3 }, bs.GetPKValues());
            // GetPKFilter pairs a filter text, with one :name parameter per key column, with the
            // key values of the given row.
            Assert.Equal(new object[] { "CODIGO = :CODIGO", 3 }, bs.GetPKFilter(bs.Row));

            bool asked = false;
            // The handler refuses the deletion, so Delete asks but removes nothing and the count
            // stays at 3.
            bs.ConfirmDeletion = delegate(object sender, ConfirmDeletionEventArgs e) { asked = true; e.CanDelete = false; };
            bs.Delete();
            Assert.True(asked);
            Assert.Equal(3, bs.Count);
        }
        [Fact]
        public void RecordView_ShowsOneEditorPerItem_BoundToTheCurrentRecord()
        {
            SOLRITRABindingSource bs = new SOLRITRABindingSource { DataSource = Clientes() };
            SOLRITRARecordView view = new SOLRITRARecordView();
            using (Form form = Host(view))
            {
                view.BindingSource = bs;
                // Items are added between BeginUpdate and EndUpdate. Each item's Name is the
                // column it edits, and the Date type makes NASCIMENTO's value a DateTime or
                // DBNull.
                view.BeginUpdate();
                view.Items.Add(new SOLRITRARecordViewItem { Name = "NOME", Caption = "Nome" });
                view.Items.Add(new SOLRITRARecordViewItem { Name = "NASCIMENTO", Caption = "Nascimento", Type = SOLRITRARecordViewItemType.Date });
                view.EndUpdate();
                form.Show();

                Assert.Equal("Ana", view.Items[0].Value);
                Assert.Equal(new DateTime(1990, 5, 17), view.Items[1].Value);
                // Moving the binding source refreshes each item's Value from the new current row.
                bs.MoveNext();
                Assert.Equal("Bia", view.Items[0].Value);
                Assert.Equal(DBNull.Value, view.Items[1].Value);
            }
        }
    }
}

