/*
 * Loads the detail actions attached to one action for the session's company, system and user, and
 * rebuilds that action's detail-action list from them. Load fetches a DataTable from the server
 * and then replaces every type "I" entry in the action's DetailActions with the rows of type "I".
 * The same table is later read to build ';'-separated lists of detail actions flagged as required
 * or auto-load. Load must run before either of those methods, because the table is null until
 * then.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CyroTro.Client;
using CyroTro.Jobs;

using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    public class SOLRITRAActionInfLoader
    {
        private SOLRITRAActionData _action;
        /// <summary>
        /// Static, so one server object is shared by every loader; it is created on the first read
        /// of Server.
        /// </summary>
        private static IRMSActionInfServer _server;
        /// <summary>
        /// Stays null until Load runs; the preference methods read it without a null check.
        /// </summary>
        private DataTable _actionData = null;

        public SOLRITRAActionInfLoader(SOLRITRAActionData action)
        {
            _action = action;
        }

        public static IRMSActionInfServer Server
        {
            get
            {
                if (_server == null)
                    _server = SOLRITRABroker.CreateServer<IRMSActionInfServer>("SOLRITRAActionInfServer");
                return _server;
            }
        }

        public void Load()
        {
            _actionData = Server.LoadDetailActions(
                SOLRITRASession.Context.CodColigada, SOLRITRASession.Context.CodSistema,
                SOLRITRASession.Context.CodUsuario, SOLRITRAUtils.GetNameAction(_action)
                );

            SetDetailActions();
        }

        /// <summary>
        /// Removing all "I" items first keeps repeated Load calls from duplicating entries that
        /// were already loaded.
        /// </summary>
        private void SetDetailActions()
        {
            // remove todas as detail ações carregadas anteriormente de banco para não replicar
            _action.DetailActions.RemoveItemsByType("I");

            // adiciona as detail ações novamente
            foreach (DataRow row in _actionData.Select("DETAILTYPE = 'I'"))
            {
                // Rows sharing the same id and entry parameters replace one another, so only the
                // last such row is kept in the list.
                SOLRITRADetailActionManager.SOLRITRADetailActionItem actionDetail =
                            _action.DetailActions.Find(Convert.ToString(row["IDDETAILACTION"]),
                                            Convert.ToString(row["ENTRYPARAMETERS"]));
                if (actionDetail != null)
                    _action.DetailActions.Remove(actionDetail);

                _action.DetailActions.Add(
                    Convert.ToString(row["IDDETAILACTION"]),
                    Convert.ToString(row["MASTERFIELDS"]), Convert.ToString(row["DETAILFIELDS"]),
                    null, null, Shortcut.None, Convert.ToString(row["ENTRYPARAMETERS"]), (int)row["GROUPINDEX"], 
                    Convert.ToString(row["GROUPNAME"]), Convert.ToString(row["DETAILTYPE"])
                    );
            }

        }

        public string GetDetailRequiredActions()
        {
            return GetPreferenceActions("REQUIRED");
        }

        public string GetAutoLoadDetailActions()
        {
            return GetPreferenceActions("AUTOLOAD");
        }


        private string GetPreferenceActions(string preference)
        {
            // Uses every row in table order, with no filter on action or detail type.
            DataRow[] detailPrefs = _actionData.Select();
            return GetPreferenceActions(detailPrefs, preference);
        }

        private string GetPreferenceActions(string actionName, string preference)
        {
            // Single quotes are doubled so the name can sit inside the filter literal, and rows
            // are sorted by NIVEL so later levels override earlier ones.
            DataRow[] detailPrefs = _actionData.Select(
                    string.Format("IDACTION = '{0}'", (actionName ?? string.Empty).Replace("'", "''")), "NIVEL"
                    );
            return GetPreferenceActions(detailPrefs, preference);
        }

        /// <summary>
        /// The last row for each id decides: a case-insensitive "T" adds the id if absent, and any
        /// other value removes it. For example, rows A=T, B=T, A=F give "B", and rows A=T, A=F, A=T
        /// give "A". A re-added id moves to the end of the order. Returns "" when nothing is
        /// flagged.
        /// </summary>
        private string GetPreferenceActions(DataRow[] detailPrefs, string preference)
        {
            List<string> list = new List<string>();
            foreach (DataRow row in detailPrefs)
            {
                string detailAction = Convert.ToString(row["IDDETAILACTION"]);
                if (string.Compare(row[preference].ToString(),"T",true) == 0)
                {
                    if (!list.Contains(detailAction))
                        list.Add(detailAction);
                }
                else
                {
                    if (list.Contains(detailAction))
                        list.Remove(detailAction);
                }
            }
            string ret = "";
            foreach (string detailAction in list)
            {
                if (ret != "")
                    ret += ";";
                ret += detailAction;
            }
            return ret;
        }

    }
}
