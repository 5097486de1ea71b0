/*
 * Declares the delegate types for this library's events. Most take a sender and an arguments
 * object; CollectionChange, CollectionClear, PropChangeHandler and ShowFormHandler instead pass
 * plain values, such as an index and tab page, a tab page with the changed Property and its old
 * value, or a Form.
 */
using System;

namespace CyroTro.WinForms
{
	public delegate void BindingSourceEventHandler(object sender, BindingSourceEventArgs e);
	public delegate void CollectionChange(int index, SOLRITRAGroupPanelTabPage value);
	public delegate void CollectionClear();
	public delegate void ConfirmDeleteEventHandler(object sender, ConfirmDeleteEventArgs e);
	public delegate void ConfirmDeletionEventHandler(object sender, ConfirmDeletionEventArgs e);
	public delegate void CustomFindStructLevelEventHandler(object sender, CustomFindStructLevelEventArgs e);
	public delegate void CustomModifiedEventHandler(object sender, CustomModifiedEventArgs e);
	public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs e);
	public delegate void DataGridPrefsEventHandler(object sender, DataGridPrefsEventArgs e);
	public delegate void DataGridViewPreferencesEventHandler(object sender, DataGridViewPreferencesEventArgs e);
	public delegate void FilteringActionHandler(object sender, FilteringActionEventArgs e);
	public delegate void PropChangeHandler(SOLRITRAGroupPanelTabPage tabPage, Property prop, Object oldValue);
	/// <summary>
	/// Unlike the other handlers it returns a bool, so the raiser receives a value back from the
	/// handler.
	/// </summary>
	public delegate bool CustomSearchEventHandler(object sender, CustomSearchEventArgs e);
	public delegate void SaveExceptionEventHandler(object sender, SaveExceptionEventArgs e);
	public delegate void RecordViewItemEventHandler(object sender, RecordViewItemEventArgs e);
	public delegate void ShowFormHandler(System.Windows.Forms.Form form);
}
