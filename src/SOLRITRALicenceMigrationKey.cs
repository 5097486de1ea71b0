/*
 * Asks the security utilities server how many migration days remain.
 */
using System.Windows.Forms;
using CyroTro;
using CyroTro.WinForms.Properties;
using CyroTro.Utils;


namespace CyroTro.WinForms
{
    public class SOLRITRALicenceMigrationKey
    {
        public static int CheckMigrationDays()
        {
            IRMSSecurityUtilsServer securitySrv = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");
            int dias = securitySrv.CheckMigrationDays();
            // Any negative answer, such as -5, becomes -1, so callers see either -1 or a count of
            // zero or more.
            if (dias < 0)
                dias = -1;
            return dias;
        }
    }
}
