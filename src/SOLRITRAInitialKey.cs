/*
 * Checks the start key through the security utils server. CheckStartPsw decides whether the check
 * applies, using the licence server or IsBaseVazia for the current context. It then validates
 * through the server and, for some negative results, asks for the key in a dialog. A non-negative
 * dialog result runs GlbColigadaAction with argument 1. ValidateStartPsw only shows the dialog in
 * check-only mode and returns its values.
 */
using System;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
    public class SOLRITRAInitialKey
    {
        public static int CheckStartPsw()
        {
            // Returned unchanged when the check does not apply.
            int res = -10;            
            bool valida = false;

            IRMSSecurityUtilsServer server = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");
            if (SOLRITRALicence.UseValrelinLicenceServer())
                valida = SOLRITRALicence.LicenceServer.CanUseStartKey();
            else
                valida = server.IsBaseVazia(SOLRITRASession.Context.CodColigada, SOLRITRASession.Context.CodSistema);

            if (valida)
            {
                res = server.VldStartPsw();
                // Example: -3 opens the dialog, while -5, -10, zero or any positive value is
                // returned directly.
                if ((res < 0)
                && (res != -5)
                && (res != -10))
                {
                    using (SOLRITRAFormInitialKey f = new SOLRITRAFormInitialKey())
                    {
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            // The dialog's value replaces the server result; cancelling keeps the
                            // server's negative value.
                            res = f.GetNDias();

                            if (res >= 0)
                            {
                                SOLRITRAActionView action = (SOLRITRAActionView)SOLRITRABroker.CreateAction("GlbColigadaAction");
                                action.Execute(new object[] { 1 });
                            }
                        } // if show deialog ok
                    }
                }
            } // se valida

            return res;
        }

        public static int ValidateStartPsw(out String cnpj, out String startKey)
        {
            int res = -10;
            // Outputs start empty so they are set even when the dialog is cancelled, in which case
            // -10 is returned.
            cnpj = "";
            startKey = "";

            IRMSSecurityUtilsServer server = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");

            using (SOLRITRAFormInitialKey f = new SOLRITRAFormInitialKey())
            {
                f.CheckOnly = true;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    res = f.GetNDias();

                    cnpj = f.GetCGC();
                    startKey = f.GetPSW();
                }
            }
            return res;
        }
    }
}
