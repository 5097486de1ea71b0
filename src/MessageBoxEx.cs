/*
 * Builds and shows a custom message box whose buttons each carry a string value, and maps the
 * chosen value back to a DialogResult. Callers set caption, text, icon, font and an optional check
 * box through pass-through properties on a wrapped MessageBoxExForm, add buttons with the
 * AddButton overloads, then call Show or ShowEx. Standard buttons take their labels from a shared
 * static table that each constructor fills from resources. DialogResult values are stored as the
 * MessageBoxExResult strings, and Show turns the returned string back into a DialogResult. The
 * wrapped form is disposed once ShowDialog returns inside ShowEx.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Ok is zero and the rest are powers of two, but the code here uses them only by name:
    /// AddButton turns each into its ToString text for the label lookup and for the button's value.
    /// </summary>
    public enum MessageBoxExButtons
    {
        Ok = 0,
        Cancel = 1,
        Yes = 2,
        No = 4,
        Abort = 8,
        Retry = 16,
        Ignore = 32
    }

    /// <summary>
    /// The constants equal the MessageBoxExButtons names, so a standard button's value, which is
    /// its enum name, matches the cases that Show maps to a DialogResult.
    /// </summary>
    public struct MessageBoxExResult
    {
        public const string Ok = "Ok";
        public const string Cancel = "Cancel";
        public const string Yes = "Yes";
        public const string No = "No";
        public const string Abort = "Abort";
        public const string Retry = "Retry";
        public const string Ignore = "Ignore";
    }

    public class MessageBoxEx
    {
        private MessageBoxExForm _msgBox = new MessageBoxExForm();
        /// <summary>
        /// Static, so all instances share one label table keyed by MessageBoxExButtons names; each
        /// constructor rewrites all seven entries with the current resource strings.
        /// </summary>
        private static Hashtable _standardButtonsText = new Hashtable();

        public MessageBoxEx()
        {
            _standardButtonsText[MessageBoxExButtons.Ok.ToString()] = Resources.SLibMsgBoxExOk;
            _standardButtonsText[MessageBoxExButtons.Cancel.ToString()] = Resources.SLibMsgBoxExCancel;
            _standardButtonsText[MessageBoxExButtons.Yes.ToString()] = Resources.SLibMsgBoxExYes;
            _standardButtonsText[MessageBoxExButtons.No.ToString()] = Resources.SLibMsgBoxExNo;
            _standardButtonsText[MessageBoxExButtons.Abort.ToString()] = Resources.SLibMsgBoxExAbort;
            _standardButtonsText[MessageBoxExButtons.Retry.ToString()] = Resources.SLibMsgBoxExRetry;
            _standardButtonsText[MessageBoxExButtons.Ignore.ToString()] = Resources.SLibMsgBoxExIgnore;
        }

        /// <summary>
        /// Disposes the wrapped form; ShowEx calls it after the dialog closes.
        /// </summary>
        internal void Dispose()
        {
            if (_msgBox != null)
            {
                _msgBox.Dispose();
            }
        }

        public string Caption
        {
            set
            {
                _msgBox.Caption = value;
            }
        }

        public string Text
        {
            set
            {
                _msgBox.Message = value;
            }
        }

        public Icon CustomIcon
        {
            set
            {
                _msgBox.CustomIcon = value;
            }
        }
        public MessageBoxIcon Icon
        {
            set
            {
                // Converts through the member's name with Enum.Parse, giving the same underlying
                // MessageBoxIcon value.
                _msgBox.StandardIcon = (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), value.ToString());
            }
        }

        public Font Font
        {
            set
            {
                _msgBox.Font = value;
            }
        }

        /// <summary>
        /// The check-box properties read and write straight through to the form; EnableCheck sets
        /// all three at once.
        /// </summary>
        public bool AllowCheck
        {
            get
            {
                return _msgBox.AllowCheck;
            }
            set
            {
                _msgBox.AllowCheck = value;
            }
        }

        public string CheckText
        {
            get
            {
                return _msgBox.CheckText;
            }
            set
            {
                _msgBox.CheckText = value;
            }
        }

        public bool CheckValue
        {
            get
            {
                return _msgBox.CheckValue;
            }
            set
            {
                _msgBox.CheckValue = value;
            }
        }

        public DialogResult Show()
        {
            return Show(null);
        }

        public DialogResult Show(IWin32Window owner)
        {
            // ShowEx returns a value string; the seven MessageBoxExResult strings map to their
            // DialogResult, and any other value, such as a custom string from AddButton(text,
            // val), gives OK.
            switch (ShowEx(owner))
            {
                case MessageBoxExResult.Abort:
                    return DialogResult.Abort;
                case MessageBoxExResult.Cancel:
                    return DialogResult.Cancel;
                case MessageBoxExResult.Ignore:
                    return DialogResult.Ignore;
                case MessageBoxExResult.No:
                    return DialogResult.No;
                case MessageBoxExResult.Ok:
                    return DialogResult.OK;
                case MessageBoxExResult.Retry:
                    return DialogResult.Retry;
                case MessageBoxExResult.Yes:
                    return DialogResult.Yes;
                default:
                    return DialogResult.OK;
            }
        }

        public string ShowEx()
        {
            return ShowEx(null);
        }

        /// <summary>
        /// Blocks in ShowDialog until the box closes, passing the owner only when one is given,
        /// then disposes the form and returns the form's Result string.
        /// </summary>
        public string ShowEx(IWin32Window owner)
        {
            if (owner == null)
            {
                _msgBox.ShowDialog();
            }
            else
            {
                _msgBox.ShowDialog(owner);
            }

            Dispose();
            return _msgBox.Result;
        }

        /// <summary>
        /// Most other overloads end here: it appends the button to the form and, when
        /// IsCancelButton is set, makes it the form's cancel button, replacing any earlier one.
        /// </summary>
        public void AddButton(MessageBoxExButton button)
        {
            if (button == null)
                throw new ArgumentNullException("button", Resources.SLibValidBotaoNaoPodeSerNull);

            _msgBox.Buttons.Add(button);

            if (button.IsCancelButton)
            {
                _msgBox.CustomCancelButton = button;
            }
        }

        /// <summary>
        /// Overwrites any Value already on the button with the string for dgResult, e.g.
        /// DialogResult.Yes becomes "Yes"; None is rejected.
        /// </summary>
        public void AddButton(MessageBoxExButton button, DialogResult dgResult)
        {
            if (button == null)
                throw new ArgumentNullException("button", Resources.SLibValidBotaoNaoPodeSerNull);
            if (dgResult == DialogResult.None)
                throw new ArgumentException(Resources.SLibValidDialogNaoPodeSerNone);

            button.Value = GetDialogResultValue(dgResult);
            _msgBox.Buttons.Add(button);

            if (button.IsCancelButton)
            {
                _msgBox.CustomCancelButton = button;
            }
        }

        /// <summary>
        /// Creates a button whose Value is the caller's own string; Show maps values outside
        /// MessageBoxExResult to OK, so ShowEx is the way to read it back.
        /// </summary>
        public void AddButton(string text, string val)
        {
            if (text == null)
                throw new ArgumentNullException("text", Resources.SLibValidTextoBotaoNaoPodeSerNull);
            if (val == null)
                throw new ArgumentNullException("val", Resources.SLibValidValorBotaoNaoPodeSerNull);

            MessageBoxExButton button = new MessageBoxExButton();
            button.Text = text;
            button.Value = val;
            AddButton(button);
        }

        public void AddButton(string text, DialogResult dgResult)
        {
            if (text == null)
                throw new ArgumentNullException("text", Resources.SLibValidTextoBotaoNaoPodeSerNull);
            if (dgResult == DialogResult.None)
                throw new ArgumentNullException("dgResult", Resources.SLibValidResultadoDialogoNaoPodeSerNone);

            MessageBoxExButton button = new MessageBoxExButton();
            button.Text = text;
            button.Value = GetDialogResultValue(dgResult);
            AddButton(button);
        }

        /// <summary>
        /// The label comes from the shared table, falling back to the enum name when no entry
        /// exists; Value is always the enum name, and only Cancel is marked as the cancel button.
        /// </summary>
        public void AddButton(MessageBoxExButtons button)
        {
            string text = GetLocalizedString((button).ToString());
            if (text == null)
            {
                text = button.ToString();
            }
            string value = button.ToString();

            MessageBoxExButton mButton = new MessageBoxExButton();
            mButton.Text = text;
            mButton.Value = value;
            if (button == MessageBoxExButtons.Cancel)
            {
                mButton.IsCancelButton = true;
            }
            AddButton(mButton);
        }

        /// <summary>
        /// Uses the caller's Button as the custom control with the fixed value "Ok", which Show
        /// maps to DialogResult.OK.
        /// </summary>
        public void AddButton(Button button)
        {
            AddButton(button, "Ok");
        }

        /// <summary>
        /// Copies the Button's Text to the new entry and keeps the Button itself as CustomButton,
        /// with val as the entry's value.
        /// </summary>
        public void AddButton(Button button, string val)
        {
            MessageBoxExButton mButton = new MessageBoxExButton();
            mButton.Text = button.Text;
            mButton.Value = val;
            mButton.CustomButton = button;
            AddButton(mButton);

        }

        public void AddButton(Button button, DialogResult dgResult)
        {
            if (button == null)
                throw new ArgumentNullException("button", Resources.SLibValidBotaoCustomNaoPodeSerNull);
            if (dgResult == DialogResult.None)
                throw new ArgumentNullException("dgResult", Resources.SLibValidResultadoDialogoNaoPodeSerNone);

            MessageBoxExButton mButton = new MessageBoxExButton();
            mButton.Text = button.Text;
            mButton.Value = GetDialogResultValue(dgResult);
            mButton.CustomButton = button;
            AddButton(mButton);
        }

        /// <summary>
        /// Expands a standard MessageBoxButtons choice into MessageBoxExButtons entries in display
        /// order; e.g. YesNoCancel adds Yes, No and Cancel, the last marked as cancel button. Any
        /// value not listed adds nothing.
        /// </summary>
        public void AddButton(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    AddButton(MessageBoxExButtons.Ok);
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    AddButton(MessageBoxExButtons.Abort);
                    AddButton(MessageBoxExButtons.Retry);
                    AddButton(MessageBoxExButtons.Ignore);
                    break;
                case MessageBoxButtons.OKCancel:
                    AddButton(MessageBoxExButtons.Ok);
                    AddButton(MessageBoxExButtons.Cancel);
                    break;
                case MessageBoxButtons.RetryCancel:
                    AddButton(MessageBoxExButtons.Retry);
                    AddButton(MessageBoxExButtons.Cancel);
                    break;
                case MessageBoxButtons.YesNo:
                    AddButton(MessageBoxExButtons.Yes);
                    AddButton(MessageBoxExButtons.No);
                    break;
                case MessageBoxButtons.YesNoCancel:
                    AddButton(MessageBoxExButtons.Yes);
                    AddButton(MessageBoxExButtons.No);
                    AddButton(MessageBoxExButtons.Cancel);
                    break;
            }
        }

        public void EnableCheck(string text, bool initialValue)
        {
            AllowCheck = true;
            CheckText = text;
            CheckValue = initialValue;
        }

        /// <summary>
        /// Same as the two-argument form with the box starting unchecked.
        /// </summary>
        public void EnableCheck(string text)
        {
            AllowCheck = true;
            CheckText = text;
            CheckValue = false;
        }

        /// <summary>
        /// Returns null when the key is absent, which AddButton(MessageBoxExButtons) takes as its
        /// cue to use the enum name.
        /// </summary>
        private static string GetLocalizedString(string key)
        {
            if (_standardButtonsText.ContainsKey(key))
            {
                return (string)_standardButtonsText[key];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Maps a DialogResult to the MessageBoxExResult string that Show later maps back; None and
        /// any other unlisted value fall to "Ok".
        /// </summary>
        private string GetDialogResultValue(DialogResult dgResult)
        {
            switch (dgResult)
            {
                case DialogResult.Abort:
                    return MessageBoxExResult.Abort;
                case DialogResult.Cancel:
                    return MessageBoxExResult.Cancel;
                case DialogResult.Ignore:
                    return MessageBoxExResult.Ignore;
                case DialogResult.No:
                    return MessageBoxExResult.No;
                case DialogResult.OK:
                    return MessageBoxExResult.Ok;
                case DialogResult.Retry:
                    return MessageBoxExResult.Retry;
                case DialogResult.Yes:
                    return MessageBoxExResult.Yes;
                default:
                    return MessageBoxExResult.Ok;
            }
        }
    }
}
