/*
 * Client-side front for a remote IRMSDataServer that reads views, lookups, schemas and records
 * into caller-owned DataSets and sends them back to be saved. Each call passes the current session
 * context. Schema and record reads first place a MetaDataTransport carrying ActionModule in the
 * call context. View reads replace the caller's rows by clearing and merging into the same DataSet
 * object. SaveRecord validates a copy, sends it, merges the server's result back and shows any
 * notice attached to it.
 */
using System;
using System.Data;
using System.Runtime.Remoting.Messaging;
using CyroTro.Client;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
	public class SOLRITRADataClient
	{  
	  private string _actionModule;

      private IRMSDataServer _dataServer;
      /// <summary>
      /// The proxy is created once from the broker for the given name and shared by every call.
      /// </summary>
      public SOLRITRADataClient(string dataServerName)
      {
			_dataServer = (IRMSDataServer)SOLRITRABroker.CreateRemoteObject(typeof(IRMSDataServer),dataServerName);
      }

      public string ActionModule
      {
        get
        {
          return _actionModule;
        }
        set
        {
          _actionModule = value;
        }
      }

      public IRMSDataServer DataServer
      {
        get
        {
          return _dataServer;
        }
      }

		public void ReadView(DataSet dataSet, object[] filter, object ownerData)
		{
			DataSet dataSetTemp = DataServer.ReadView(SOLRITRASession.Context, filter, ownerData);
			// Clear keeps the schema; CaseSensitive and EnforceConstraints are copied before the
			// merge, so the merged data follows the same rules as the server's copy.
			dataSet.Clear();
			dataSet.CaseSensitive = dataSetTemp.CaseSensitive;
			dataSet.EnforceConstraints = dataSetTemp.EnforceConstraints;
			dataSet.Merge(dataSetTemp);
		}

		public void ReadLookupView(DataSet dataSet, object[] filter, object ownerData)
		{
			DataSet dataSetTemp = DataServer.ReadLookupView(SOLRITRASession.Context, filter, ownerData);
			dataSet.Clear();
			dataSet.CaseSensitive = dataSetTemp.CaseSensitive;
			dataSet.EnforceConstraints = dataSetTemp.EnforceConstraints;
			dataSet.Merge(dataSetTemp);
		}

        public object[] ReadLookupValues(string[] resultFields, object[] filter, object ownerData, bool isValidating)
        {                        
            ReadLookupValuesEventArgs args = new ReadLookupValuesEventArgs(SOLRITRASession.Context, resultFields, filter, ownerData, isValidating);
            // Context, fields, filter, owner data and the validating flag travel in one argument
            // object.
            return DataServer.ReadLookupValues(args);
        }

        public System.Collections.Hashtable GetLookupOptions(object ownerData)
        {                        
            return DataServer.GetLookupOptions(SOLRITRASession.Context, ownerData);
        }

		public void SaveView(DataSet dataSet, object ownerData)
		{
			DataServer.SaveRecord(SOLRITRASession.Context, ref dataSet, ownerData);
		}

		public void CopyWithMetadata(DataSet source, DataSet target)
		{
			SOLRITRADataUtils.CopyWithMetadata(source, target);
		}

		/// <summary>
		/// Takes the server result through SOLRITRADataUtils.CopyWithMetadata instead of Clear and
		/// Merge.
		/// </summary>
		public void ReadSchema(DataSet dataSet, object ownerData)
		{
            SetDataTransp();

            DataSet dataSetTemp = DataServer.ReadSchema(SOLRITRASession.Context, ownerData);
			CopyWithMetadata(dataSetTemp, dataSet);
		}

        /// <summary>
        /// Must run before the server call it serves; the ActionModule value at this moment is what
        /// that call carries under the DataTransp key.
        /// </summary>
        private void SetDataTransp()
        {
            MetaDataTransport metaDataTransp = new MetaDataTransport();
            metaDataTransp.ActionModule = _actionModule;
            CallContext.SetData("DataTransp", metaDataTransp);
        }

        public void ReadRecord(DataSet dataSet, object[] pk, object ownerData)
        {
            SetDataTransp();

            DataSet dataSetTemp = DataServer.ReadRecord(SOLRITRASession.Context, pk, ownerData);
            CopyWithMetadata(dataSetTemp, dataSet);
        }

		/// <summary>
		/// Copies DefaultValue for columns present by name in the matching target table, then walks
		/// child relations; a table missing from the target is skipped, but its children are still
		/// visited.
		/// </summary>
		private void CopyDefaultValues(DataTable sourceTable, DataSet targetDataSet)
		{
			DataTable targetTable = targetDataSet.Tables[sourceTable.TableName];
			if (targetTable!=null)		
			{
				foreach (DataColumn column in sourceTable.Columns)
					if (targetTable.Columns.Contains(column.ColumnName))
						targetTable.Columns[column.ColumnName].DefaultValue = column.DefaultValue;
			}

			foreach (DataRelation relation in sourceTable.ChildRelations)
				CopyDefaultValues(relation.ChildTable, targetDataSet);
		}

		public void SaveRecord(DataSet dataSet, object ownerData)
		{
			// The save works on a copy, so a failed check or server call leaves the caller's
			// DataSet untouched.
			DataSet clone = dataSet.Clone();
			clone.Merge(dataSet); //Para que os campos timestamp na sql server nao ocasionem erro de leitura na DataColumn.DefaultValue
			try
			{
				// Turning constraints on validates every row; a violation throws and marks the
				// offending rows with RowError.
				clone.EnforceConstraints = true;
			}
			catch (Exception e)
			{
				string message = "";
				foreach (DataTable table in clone.Tables)
				{
					for (int i=0; i<table.Rows.Count; i++)
					{
						DataRow row = table.Rows[i];
						if (!string.IsNullOrEmpty(row.RowError))					
						{
							string tableName = Convert.ToString(DataProps.GetProps(table, TabProps.TAB_LABEL));
							if (string.IsNullOrEmpty(tableName))
								tableName = table.TableName;
							message += string.IsNullOrEmpty(message)?"":Environment.NewLine;
							// Each line reads label[row]: error with a 1-based row, so the third
							// row of a table labelled X gives X[3]: followed by its error.
							message += string.Format("{0}[{1}]: {2}",tableName,i+1,row.RowError);
						}
					}
				}
				// Without any row error, the original exception is rethrown unchanged.
				if (!string.IsNullOrEmpty(message))
					throw new SOLRITRAApplicationException(message, e); 
				else
					throw;
			}

			SOLRITRADataUtils.SetRemotingFormat(clone);
			// Passed by ref, so whatever the server returns replaces clone before the merge below.
			DataServer.SaveRecord(SOLRITRASession.Context, ref clone, ownerData);

			// Constraints stay off while the server's rows replace the old ones, so the merge is
			// not checked against them.
			dataSet.EnforceConstraints = false;
			dataSet.Clear();
			dataSet.Merge(clone);
			// A notice the server stored under DsProps.AVISO is shown only after the data is in
			// place.
			string aviso = Convert.ToString(DataProps.GetProps(clone,DsProps.AVISO));
			if (!string.IsNullOrEmpty(aviso))
				SOLRITRAMessage.ShowMessage(aviso); 
		}
	}
}
