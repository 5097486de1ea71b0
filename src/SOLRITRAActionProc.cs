/*
 * Runs a server-side process as a job. Execute either collects primary-key values from the
 * selected rows or takes ready-made parameters, makes sure the job server is running, and then
 * submits the job directly or hands everything to a parameters form that submits it. Params is
 * loaded lazily from the remote process server named by ServerName, after the ReadParamsProc
 * handler has had a chance to swap the owner data passed to it. Both Execute overloads release the
 * licence in a finally block, and synchronous jobs are waited on by polling while pumping UI
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using CyroTro.Jobs;
using System.Threading;

namespace CyroTro.WinForms
{
	public class SOLRITRAActionProc : SOLRITRAActionServ, IRMSActionProc
	{
        private string _serverName;
        private string _formName;
        private SOLRITRAJobID _jobId;

        public SOLRITRAActionProc()
        {
            MustConsumeLicence = true;
        }

        public delegate void ReadParamsProcHandler(object sender, ReadParamsProcEventArgs e); 

        public ReadParamsProcHandler ReadParamsProc;

        public SOLRITRAJobID JobId { get => _jobId; set => _jobId = value; }

        private bool _allowSchedule = false;
        [DefaultValue(false)]
        public bool AllowSchedule
        {
            // Reports true only when it was set and the job client reports a three-tier setup, so
            // setting it to true has no effect otherwise.
            get { return _allowSchedule && SOLRITRAJobClient.IsThreeTier(); }
            set { _allowSchedule = value; }
        }

        private bool _showParamsForm = true;
        public bool ShowParamsForm
        {
            get { return _showParamsForm; }
            set
            {
                _showParamsForm = value;
                // Showing the params form turns the confirm dialog off; setting this to false
                // leaves the dialog flag unchanged.
                if (_showParamsForm)
                    _showConfirmDialog = false;
            }
        }

        private bool _showConfirmDialog = false;
        public bool ShowConfirmDialog
        {
            get { return _showConfirmDialog; }
            set { _showConfirmDialog = value; }
        }

        private string _customConfirmDialogMessage = Properties.Resources.SLibSOLRITRAActionProcConfirmDialogMsg;
        public string CustomConfirmDialogMessage
        {
            get { return _customConfirmDialogMessage; }
            set { _customConfirmDialogMessage = value; }
        }

        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        public string FormName
        {
            get { return _formName; }
            set { _formName = value; }
        }

        private SOLRITRAParamsProc _params = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SOLRITRAParamsProc Params
        {
            get 
            {
                // Stays null while ServerName is null or empty; once loaded, the value is cached
                // until InternalExecute clears it or the setter replaces it.
                if ((_params == null) && (!string.IsNullOrEmpty(ServerName)))
                    _params = ReadParams();
                return _params; 
            }
            set { _params = value; }
        }

			private bool _isAsyncExecute = false;
			internal bool IsAsyncExecute
			{
						get { return _isAsyncExecute; }
			}

        #region IRMSActionProc Members

        public override void Execute(DataRow[] rows)
        {
            try 
            {
                InternalExecute(rows);
            }
            finally
            {
                // Runs even when InternalExecute throws or CheckExecution returns false.
                ReleaseLicence();
            }
        }

        public override void Execute(SOLRITRAParamsProc paramsProc)
        {
            try
            {
                InternalExecute(paramsProc);
            }
            finally
            {
                ReleaseLicence();
            }
        }

        #endregion

        private void InternalExecute(object paramExec)
        {
            if (CheckExecution())
            {
                // Clears the cache so each run rereads parameters from the server, unless a
                // SOLRITRAParamsProc argument replaces them just below.
                _params = null;

                DataRow[] rows = null;
                // Any other argument type leaves rows null and Params lazily loaded.
                if (paramExec is DataRow[]) //rows
                    rows = (DataRow[])paramExec;
                else if (paramExec is SOLRITRAParamsProc)
                    Params = (SOLRITRAParamsProc)paramExec;

                _isAsyncExecute = false;
                if (rows != null && rows.Length > 0)
                {
                    // Key columns are taken from the first row's table, and every row is then read
                    // with these same DataColumn objects.
                    DataColumn[] primaryKey = rows[0].Table.PrimaryKey;
                    string[] primaryKeyNames = new string[primaryKey.Length];
                    bool allKeyColumnsInTable = true;
                    for (int i = 0; i < primaryKey.Length; i++)
                    {
                        // If any key column is missing, no keys are sent at all; a table with no
                        // primary key gives empty name arrays and one empty key array per row.
                        if (!rows[0].Table.Columns.Contains(primaryKey[i].ColumnName))
                        {
                            allKeyColumnsInTable = false;
                            break;
                        }
                        primaryKeyNames[i] = primaryKey[i].ColumnName;
                    }

                    if (allKeyColumnsInTable)
                    {
                        // Example: a key of (Id, Branch) and two rows give PrimaryKeyNames [Id,
                        // Branch] and PrimaryKeyList [[1, 7], [2, 9]].
                        List<object[]> primaryKeyList = new List<object[]>();
                        foreach (DataRow row in rows)
                        {
                            object[] pKeyvalues = new object[primaryKey.Length];
                            for (int i = 0; i < primaryKey.Length; i++)
                                pKeyvalues[i] = row[primaryKey[i]];

                            primaryKeyList.Add(pKeyvalues);
                        }

                        Params.PrimaryKeyList = primaryKeyList;
                        Params.PrimaryKeyNames = primaryKeyNames;
                    }
                }

                SOLRITRAJobClient.EnsureJobServerIsRunning();

                // Without the form, parameters are initialized and validated here, and the job is
                // submitted straight away.
                if (!ShowParamsForm)
                {
                    Params.Initialize();
                    Params.Validate();
                    // The returned id is the one DoSyncExecution waits on when the parameters ask
                    // for synchronous execution.
                    JobId = SOLRITRAJobClient.ExecuteJob(Params, Params.UseJobMonitor);
                    if (Params.SyncExecution)
                        DoSyncExecution(JobId);
                }
                else
                {
                    // The form gets the process server, the selected rows and this action, and
                    // submits the job itself; its JobID and async flag are read back afterwards.
                    IRMSProcess processServer = CreateProcessServer();
                    SOLRITRAFormParamsProc formParams = (SOLRITRAFormParamsProc)SOLRITRABroker.CreateLocalObject(FormName);
                    formParams.Text = Caption;
                    formParams.ProcessServer = processServer;
                    formParams.SelectedRows = rows;
                    formParams.Action = this;
                    formParams.Execute();
                    if (Params.SyncExecution)
                        DoSyncExecution(formParams.JobID);
                    _isAsyncExecute = formParams.IsAsyncExecute;
                }
            }
        }

        private void DoSyncExecution(SOLRITRAJobID jobID)
        {
            // Blocks the caller until the job's Finished event fires, sleeping 500 ms per loop and
            // calling DoEvents so the window keeps handling messages; the notification is disposed
            // once the loop exits.
            using (SOLRITRAJobNotification notification = SOLRITRAJobNotification.GetNotification(jobID))
            {
                bool jobFinished = false;
                notification.Finished += delegate { jobFinished = true; };
                notification.Start();

                while (!jobFinished)
                {
                    Thread.Sleep(500);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Overrides can supply parameters another way; this version asks the remote process
        /// server, then stamps the server name, the caption and the concrete action type name.
        /// </summary>
        protected virtual SOLRITRAParamsProc ReadParams()
        {
            IRMSProcess processServer = CreateProcessServer();
            SOLRITRAParamsProc parameters;
            OnReadParamsProc(out parameters, processServer);

            parameters.ServerName = ServerName;
            parameters.ProcessName = Caption;
            parameters.ActionName = this.GetType().Name;
            return parameters;
        }

        protected IRMSProcess CreateProcessServer()
        {
            Type iProcessType = typeof(IRMSProcess);
            // Called by both ReadParams and the form path, so no server instance is kept on the
            // action.
            IRMSProcess processServer = (IRMSProcess)SOLRITRABroker.CreateRemoteObject(iProcessType, ServerName);
            return processServer;
        }

        private void OnReadParamsProc(out SOLRITRAParamsProc parameters, IRMSProcess processServer)
        {
            ReadParamsProcEventArgs args = new ReadParamsProcEventArgs();
            args.OwnerData = OwnerData;
            // Handlers may replace args.OwnerData; whatever it holds afterwards is what gets
            // passed to the server, while this action's own OwnerData is left unchanged.
            if (ReadParamsProc != null)
                ReadParamsProc(this, args);

            parameters = processServer.ReadParams(args.OwnerData);
        }
    }
}
