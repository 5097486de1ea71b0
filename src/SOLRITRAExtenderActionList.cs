/*
 * Holds an ordered set of action items added by name, optionally with field lists, an image and a
 * shortcut; the Add overloads ignore null or empty names and attach no filtering handler. Name
 * lookup, Contains and the toolbar flagging compare names ignoring case, while Remove by name
 * compares them exactly. The ShowOnCustomToolbar pair first flags items and then collects the
 * flagged ones in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Extender counterpart of SOLRITRADetailActionList, holding the same item type. Empty names are
    /// again reserved for separators.
    /// </summary>
    public class SOLRITRAExtenderActionList : CollectionBase
    {
        /// <summary>
        /// Name-only form: the master and detail field lists are stored as empty strings.
        /// </summary>
        public void Add(String actionName)
        {
            if (!String.IsNullOrEmpty(actionName))
            {
                List.Add(new SOLRITRADetailActionManager.SOLRITRADetailActionItem(actionName,
                                                                        String.Empty,
                                                                        String.Empty,
                                                                        null));
            }
        }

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

        /// <summary>
        /// No range check here; an out-of-range index fails in the underlying list.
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
        /// The getter yields the first case-insensitive name match or null. The setter overwrites
        /// only that first match and throws when none exists, so it never adds.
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

        /// <summary>
        /// True when some item's name matches ignoring case, found through the name indexer's
        /// getter.
        /// </summary>
        internal bool Contains(String actionName)
        {
            return this[actionName] != null;
        }

        /// <summary>
        /// Removes every item whose name equals the converted argument, comparing case-sensitively,
        /// unlike the indexer: "Save" removes items named "Save" but not "save". Looping from the
        /// end keeps removals from skipping entries.
        /// </summary>
        internal void Remove(object actionName)
        {
            for (int i = List.Count - 1; i >= 0; i--)
            {
                if (String.Compare(((SOLRITRADetailActionManager.SOLRITRADetailActionItem)List[i]).ActionName, Convert.ToString(actionName)) == 0)
                    Remove((SOLRITRADetailActionManager.SOLRITRADetailActionItem)List[i]);
            }
        }

        internal void Remove(SOLRITRADetailActionManager.SOLRITRADetailActionItem item)
        {
            List.Remove(item);
        }

        /// <summary>
        /// Adds an item with an empty name and empty fields; this is the only path for an empty
        /// name, since every Add overload rejects one.
        /// </summary>
        public void AddSeparator()
        {
            List.Add(new SOLRITRADetailActionManager.SOLRITRADetailActionItem(String.Empty,
                                                                        String.Empty,
                                                                        String.Empty, null));
        }

        /// <summary>
        /// Joins names with semicolons in list order; a separator between A and B yields "A;;B".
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

        #region ShowOnCustomToolbar

        /// <summary>
        /// Flags every item whose name matches one of the given names, ignoring case; unknown names
        /// are skipped, and flags are never cleared here.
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
        /// Builds a fresh list on each call, holding the flagged items in collection order.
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

    }
}
