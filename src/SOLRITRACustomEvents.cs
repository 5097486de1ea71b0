/*
 * Event argument types for the data form's events. BindingSourceEventArgs carries a
 * SOLRITRABindingSource, and four subclasses build on it, adding nothing or a warning message, an
 * exception or a deletion flag. CustomSearchEventArgs and CustomModifiedEventArgs stand apart. All
 * values are public and settable, so a handler can write CanDelete or Modified back into the same
 * object.
 */
using System;

namespace CyroTro.WinForms
{
  public class CustomSearchEventArgs: EventArgs
  {
    public string SearchField;
    public string SearchValue;
    /// <summary>
    /// Set by the constructor along with the searched field and value.
    /// </summary>
    public bool FromStart;

    public CustomSearchEventArgs(string searchField, string searchValue, bool fromStart)
    {
      SearchField = searchField;
      SearchValue = searchValue;
      FromStart = fromStart;
    }
  }

  public class BindingSourceEventArgs : EventArgs
  {
    public SOLRITRABindingSource BindingSource;
    public BindingSourceEventArgs(SOLRITRABindingSource bindingSource)
    {
      BindingSource = bindingSource;
    }

  }

  public class DataChangedEventArgs : BindingSourceEventArgs
  {
    public DataChangedEventArgs(SOLRITRABindingSource bindingSource) : base(bindingSource)
    {
    }
  }

  public class ConfirmDeleteEventArgs : BindingSourceEventArgs
  {
    public string WarningMessage;
    public ConfirmDeleteEventArgs(SOLRITRABindingSource bindingSource, string warningMessage) : base(bindingSource)
    {
      WarningMessage = warningMessage;
    }

  }


  public class SaveExceptionEventArgs : BindingSourceEventArgs
  {
    public Exception Exception;
    public SaveExceptionEventArgs(SOLRITRABindingSource bindingSource, Exception exception)
      : base(bindingSource)
    {
      Exception = exception;
    }
  }

  public class ConfirmDeletionEventArgs : BindingSourceEventArgs
  {
    /// <summary>
    /// Not set by the constructor, so it starts false.
    /// </summary>
    public bool CanDelete;

    public ConfirmDeletionEventArgs(SOLRITRABindingSource bindingSource)
      : base(bindingSource)
    {
    }
  }

  public class CustomModifiedEventArgs : EventArgs
  {
    /// <summary>
    /// Starts false until a handler sets it.
    /// </summary>
    private bool _modified = false;
    public bool Modified
    {
      get { return _modified; }
      set { _modified = value; }
    }
    public CustomModifiedEventArgs()
      : base()
    {
    }
  }


}
