/*
 * Ordered collection of detail action items built by the Add overloads. Each overload silently
 * skips a call whose action name is null or empty, so only AddSeparator can store an empty-named
 * item to act as a separator. Name lookups ignore case, and a name may appear more than once: name
 * searches return the first match, while ShowOnCustomToolbar flags every match. Flagged items are
 * later gathered by getShowOnCustomToolbarItems in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CyroTro.WinForms
{
    public class SOLRITRADetailActionList : CollectionBase
    {
        #region Add

        /// <summary>
        /// Shortest form, where the item gets no filtering handler. A null or empty name adds
        /// nothing and raises no error.
        /// </summary>
        public void Add(String actionName, String masterFields, String detailFields)
        {
            if (!String.IsNullOrEmpty(actionName))
            {
                List.Add(new SOLRITRADetailActionManager.SOLRITRADetailActionItem(actionName,
                                                                        masterFields,
                                                                        detailFields,
                                                                        null));
            }
        }

        public void Add(String actionName, String masterFields, String detailFields, FilteringActionHandler filteringAction)
        {
            if (!String.IsNullOrEmpty(actionName))
            {
                List.Add(new SOLRITRADetailActionManager.SOLRITRADetailActionItem(actionName,
                                                                        masterFields,
                                                                        detailFields,
                                                                        filteringAction));
            }
        }

        public void Add(String actionName, String masterFields, String detailFields, FilteringActionHandler filteringAction,
                        Image image, Shortcut shortcut)
        {
            if (!String.IsNullOrEmpty(actionName))
            {
                List.Add(new SOLRITRADetailActionManager.SOLRITRADetailActionItem(actionName,
                                                                        masterFields,
                                                                        detailFields,
                                                                        filteringAction, image, shortcut));
            }
        }

        /// <summary>
        /// Full form that also carries entry parameters, a group index and name, and the detail
        /// type that RemoveItemsByType later matches on.
        /// </summary>
        public void Add(String actionName, String masterFields, String detailFields, FilteringActionHandler filteringAction,
                Image image, Shortcut shortcut, string entryParameters,
                int groupIndex, string groupName, string detailType)
        {
            if (!String.IsNullOrEmpty(actionName))
            {
                List.Add(new SOLRITRADetailActionManager.SOLRITRADetailActionItem(actionName, masterFields, detailFields, filteringAction, image, shortcut,
                                  entryParameters, groupIndex, groupName, detailType));
            }
        }

        /// <summary>
        /// Stores an item with an empty name, empty field lists and no handler; the Add overloads
        /// reject empty names, so this is the only way such an item enters the list.
        /// </summary>
        public void AddSeparator()
        {
            List.Add(new SOLRITRADetailActionManager.SOLRITRADetailActionItem(String.Empty,
                                                                        String.Empty,
                                                                        String.Empty, null));
        }

        /// <summary>
        /// Same as the image overload that takes a handler, but this one stores no filtering
        /// handler.
        /// </summary>
        public void Add(string actionName, string masterFields, string detailFields, Image image, Shortcut shortcut)
        {
            if (!String.IsNullOrEmpty(actionName))
            {
                List.Add(new SOLRITRADetailActionManager.SOLRITRADetailActionItem(actionName,
                                                                        masterFields,
                                                                        detailFields,
                                                                        null, image, shortcut));
            }
        }

        #endregion

        #region ShowOnCustomToolbar

        /// <summary>
        /// Names that are not present are ignored, and duplicated names all get flagged; the flag
        /// is only ever set here, never cleared. Each name scans the whole list, so the cost grows
        /// with names times items.
        /// </summary>
        public void ShowOnCustomToolbar(params string[] ActionNames)
        {
            foreach (string SActionName in ActionNames)
            {
                foreach (SOLRITRADetailActionManager.SOLRITRADetailActionItem item in this.List)
                {
                    if (String.Compare(item.ActionName, SActionName, true) == 0)
                    {
                        item.ShowOnCustomToolBar = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list on each call, holding the flagged items in collection order.
        /// </summary>
        public List<SOLRITRADetailActionManager.SOLRITRADetailActionItem> getShowOnCustomToolbarItems()
        {
            List<SOLRITRADetailActionManager.SOLRITRADetailActionItem> list = new List<SOLRITRADetailActionManager.SOLRITRADetailActionItem>();

            foreach (SOLRITRADetailActionManager.SOLRITRADetailActionItem item in List)
            {
                if (item.ShowOnCustomToolBar)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        #endregion

        /// <summary>
        /// Both the action name and the entry parameters must match, ignoring case, so the same
        /// action can be held once for each distinct parameter string.
        /// </summary>
        public bool Contains(String actionName, String entryParametrers)
        {
            return Find(actionName, entryParametrers) != null;
        }

        public SOLRITRADetailActionManager.SOLRITRADetailActionItem Find(String actionName, String entryParametrers)
        {
            foreach (SOLRITRADetailActionManager.SOLRITRADetailActionItem item in List)
            {
                if (String.Compare(item.ActionName, actionName, true) == 0)
                {
                    if (String.Compare(item.EntryParametrers, entryParametrers, true) == 0)
                        return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Positional access with no range check of its own; a bad index fails in the underlying
        /// list.
        /// </summary>
        internal SOLRITRADetailActionManager.SOLRITRADetailActionItem this[Int32 index]
        {
            get
            {
                return ((SOLRITRADetailActionManager.SOLRITRADetailActionItem)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// The getter returns the first item whose name matches ignoring case, or null when none
        /// does. The setter replaces that first match and throws the resource message when no item
        /// matches, so it cannot append.
        /// </summary>
        internal SOLRITRADetailActionManager.SOLRITRADetailActionItem this[String actionName]
        {
            get
            {
                for (int i = 0; i < List.Count; i++)
                {
                    if (String.Compare(((SOLRITRADetailActionManager.SOLRITRADetailActionItem)List[i]).ActionName, actionName, true) == 0)
                        return ((SOLRITRADetailActionManager.SOLRITRADetailActionItem)List[i]);
                }
                return null;
            }
            set
            {
                for (int i = 0; i < List.Count; i++)
                {
                    if (String.Compare(((SOLRITRADetailActionManager.SOLRITRADetailActionItem)List[i]).ActionName, actionName, true) == 0)
                    {
                        List[i] = value;
                        return;
                    }
                }
                throw new Exception(Properties.Resources.SLibActionNameInformadaNaoExiste);
            }
        }

        internal void Remove(SOLRITRADetailActionManager.SOLRITRADetailActionItem item)
        {
            List.Remove(item);
        }

        /// <summary>
        /// Walks from the end so that removing an item does not shift the positions still to be
        /// visited; the type match ignores case.
        /// </summary>
        internal void RemoveItemsByType(String detailType)
        {
            for (Int32 i = List.Count - 1; i >= 0; i--)
            {
                SOLRITRADetailActionManager.SOLRITRADetailActionItem item = this[i];
                if (String.Compare(detailType, item.DetailType, true) == 0)
                    List.Remove(item);
            }
        }

        /// <summary>
        /// Joins action names with semicolons in list order. A separator adds its empty name, so
        /// items A, a separator and B give "A;;B", and an empty collection gives an empty string.
        /// </summary>
        public override string ToString()
        {
            string SActions = "";
            foreach (SOLRITRADetailActionManager.SOLRITRADetailActionItem obj in List)
            {
                if (SActions != "")
                    SActions += ";";
                SActions = SActions + obj.ActionName;
            }
            return SActions;
        }
    }
}
