/*
 * Asks the "SOLRITRAInfoValrelinServer" server for a file's bytes while a wait form is shown, then
 * lets the user save them as Base64 text. DoExecute hands Process to the wait form, and Process
 * stores the server's result in the bytes field that DoExecute then reads.
 */
using System;
using System.Windows.Forms;
using System.IO;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    [ActionInfo(typeof(Resources), "SLibCaptionInfoValrelinAction", "G", 0)]
    public class SOLRITRAInfoValrelinAction : SOLRITRAActionWinForms
    {
        private const string fileName = "TOTVSIS";
        private const string fileExt = "inf";

        /// <summary>
        /// Set by Process and read by DoExecute after the wait form call returns.
        /// </summary>
        private byte[] bytes;

        protected override void DoExecute()
        {
            SOLRITRAWaitForm.ExecuteAsync(Resources.SLibInfoLogDeUsoGeneratingFile, Resources.SLibInfoLogDeUso, Resources.SLibInfoLogDeUsoWait, new EventHandler(Process));
            // When bytes is null, no save dialog appears.
            if (bytes != null)
            {
                using (SaveFileDialog save = new SaveFileDialog())
                {
                    save.FileName = fileName;
                    save.Filter = string.Format("{0} (*.{1})|*.{1}", fileName, fileExt);
                    save.Title = Resources.SLibChooseLocationToSave;
                    save.AddExtension = true;
                    // CheckFileExists is false, so a new file name can be chosen.
                    save.CheckFileExists = false;
                    save.CheckPathExists = true;
                    save.DereferenceLinks = true;
                    if (save.ShowDialog() == DialogResult.OK)
                    {
                        using (StreamWriter sw = new StreamWriter(save.FileName))
                        {
                            // The file holds Base64 text, not raw bytes, and StreamWriter
                            // overwrites an existing file at that path.
                            sw.Write(Convert.ToBase64String(bytes));
                        }
                    }
                }
            }
        }

        private void Process(object sender, EventArgs args)
        {
            // The server is created by name through the broker; its result replaces any earlier
            // bytes.
            IRMSInfoValrelinServer server = SOLRITRABroker.CreateServer<IRMSInfoValrelinServer>("SOLRITRAInfoValrelinServer");
            
            bytes = server.GetInfoVALRELINFile();
        }
    }
}
