/*
 * Wraps one field of a record view. The base item stores display settings and creates its WinForms
 * control lazily through a subclass hook, then pushes those settings and the data binding onto it.
 * Setters that affect display call DoUpdateControl, which does nothing until the control exists.
 * GetControl applies all stored settings once the control is built. Binding receives the view's
 * binding source only when its table has a column matching the item's Name; otherwise the subclass
 * receives null. RecordViewItemEventArgs hands an item to event handlers.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Event data naming the item that raised the event; the item is set once in the constructor
    /// and is read-only afterwards.
    /// </summary>
    public class RecordViewItemEventArgs : EventArgs
	{
		private SOLRITRARecordViewItemBase _item = null;
		public RecordViewItemEventArgs(SOLRITRARecordViewItemBase item)
		{
			_item = item;
		}

		public SOLRITRARecordViewItemBase Item
		{
			get { return _item; }
		}
    }

    public abstract class SOLRITRARecordViewItemBase
    {
		private SOLRITRARecordView _view = null;

		internal SOLRITRARecordView View
		{
			get { return _view; }
			set 
			{ 
				_view = value;
				// Detaching the item from its view (setting null) disposes the cached control and
				// clears it, so the next GetControl call builds a new one through OnGetControl.
				if (_view == null && _control != null)
				{
					_control.Dispose();
					_control = null;
				}
			}
		}
        private string _name = "";
        private string _caption = "";
        private bool _enabled = true;
        private bool _readOnly = false;
        private int _size = 0;
		protected int _maxWidth = 0;
        private SOLRITRARecordViewItemType _type = SOLRITRARecordViewItemType.String;
        private object _defaultValue = null;
        private bool _visible = true;
        protected bool ExecutePost = true;

        public SOLRITRARecordViewItemBase()
        {
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;
                // The change reaches the control only if it already exists; otherwise it is stored
                // and applied when GetControl first creates the control.
                DoUpdateControl(false);
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set 
            {
                _enabled = value;
                DoUpdateControl(false);
            }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                DoUpdateControl(false);
            }
        }

        public int Size
        {
            get { return _size; }
            set
            {
                _size = value;
                DoUpdateControl(true);
            }
        }

		public int MaxWidth
		{
			get { return _maxWidth; }
			set { _maxWidth = value; }
		}

		public virtual SOLRITRARecordViewItemType Type
        {
            get { return _type; }
            set
            {
                _type = value;
            }
        }

		public string GetLabelCaption()
		{
			string s = Caption;
			// Adds a trailing colon only when missing, so "Name" becomes "Name:" and "Name:" stays
			// unchanged.
			if (!s.EndsWith(":"))
				s += ":";
			return s;
		}

		// Сообщить, что значение изменилось
		protected void DoValueChanged()
		{
			// With no view attached, the change notification is dropped.
			if (View != null)
			{
				View.OnValueChanged(this);
			}
		}

        public object Value
        {
            get 
			{
				return GetValue();
			}
            set 
			{ 
				SetValue(value); 
			}
        }

        public abstract object GetValue();
        public abstract void SetValue(object Value);

        public object DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; DoUpdateControl(true) ; }
        }

        protected abstract Control OnGetControl();
        protected abstract void OnUpdateBinding(Control control, SOLRITRABindingSource bindingSource);

        Control _control = null;
        internal Control GetControl()
        {
            // The control is built on the first call only. Settings are applied first, then the
            // binding, and DoUpdateBinding applies the settings again after binding.
            if (_control == null)
            {
                _control = OnGetControl();
                DoUpdateControl(true);
                DoUpdateBinding();
            }
            return _control;
        }

        internal void DoUpdateControl(bool updateView)
        {
            if (_control != null)
            {
                OnUpdateControl(_control);
            }
        }

        internal void DoUpdateBinding()
        {
            if (_control != null)
            {
                if (View != null && View.BindingSource != null)
                    DoUpdateBinding(_control, View.BindingSource);
                DoUpdateControl(false);
            }
        }

        internal void DoUpdateBinding(Control control, SOLRITRABindingSource bindingSource)
        {
            // The subclass gets the real source only when the source, its table and a column named
            // like this item all exist; in every other case it is called with null.
            if (bindingSource != null && bindingSource.Table != null && bindingSource.Table.Columns.Contains(this.Name))
                OnUpdateBinding(control, bindingSource);
            else
                OnUpdateBinding(control, null);
        }

		protected virtual void OnUpdateControl(Control control)
		{
			control.Visible = Visible;
			control.Enabled = Enabled;

			// ReadOnly is set through reflection, so it works on any control type with a public
			// ReadOnly property; controls without one skip this step.
			PropertyInfo readOnlyProp = control.GetType().GetProperty("ReadOnly");
			if (readOnlyProp != null)
			{
				bool readOnly = this.ReadOnly;
				if (View != null)
				{
					SOLRITRABindingSource bs = View.BindingSource;
					if (bs != null)
					{
						SOLRITRABindingSource mbs = bs.MasterBindingSource;
						// The control is forced read-only when the view disallows editing, when
						// the source has no rows, or when the master source disallows editing. The
						// item's own ReadOnly setting can add this restriction but never lift it.
						if (!View.AllowEdit || bs.Count == 0)
							readOnly = true;
						if (mbs != null && !mbs.AllowEdit)
							readOnly = true;
					}
				}
				readOnlyProp.SetValue(control, readOnly, null);
			}

			// If the view has a label registered for this control, the label text is refreshed
			// from the caption, colon included.
			if (View.ControlLabels.ContainsKey(control))
			{
				System.Windows.Forms.Label lbl = View.ControlLabels[control];
				lbl.Text = this.GetLabelCaption();
			}


		}


	}
}
