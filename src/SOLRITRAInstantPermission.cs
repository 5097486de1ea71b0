/*
 * Static entry points that check a user's credentials against the remote login server, or run a
 * SOLRITRAFormInstantPermission for given security and execute ids. Each call builds a fresh
 * login-server proxy or form. The out overloads also return the server's error code and message,
 * or the user name read from the form after it ran.
 */
using CyroTro.Utils;
using System.Security.Principal;
using CyroTro.Version;

namespace CyroTro.WinForms
{
    public static class SOLRITRAInstantPermission
    {
        /// <summary>
        /// The error code and message are discarded; only the result is returned.
        /// </summary>
        public static bool CheckLogin(string userName, string password)
        {
            SOLRITRALoginErrorCode errorCode;
            string errorMessage;
            IRMSLoginServer loginServer = CyroTro.SOLRITRABroker.CreateServerLogin("SOLRITRALoginServer");
            return loginServer.CheckInstantLoginWindows(userName, password, out errorCode, out errorMessage);
        }

        public static bool CheckLogin(string userName, string password, out SOLRITRALoginErrorCode errorCode, out string errorMessage)
        {
            IRMSLoginServer loginServer = CyroTro.SOLRITRABroker.CreateServerLogin("SOLRITRALoginServer");
            return loginServer.CheckInstantLoginWindows(userName, password, out errorCode, out errorMessage);
        }

        public static bool CheckLoginPermis(int securityId, int executeId)
        {
            SOLRITRAFormInstantPermission formInstPerm = new SOLRITRAFormInstantPermission();
            return formInstPerm.Execute(securityId, executeId);
        }

        public static bool CheckLoginPermis(int securityId, int executeId, out string userName)
        {
            SOLRITRAFormInstantPermission formInstPerm = new SOLRITRAFormInstantPermission();
            bool retValue = formInstPerm.Execute(securityId, executeId);
            // Read after Execute returns, so it holds the form's value at that point.
            userName = formInstPerm.UserName;
            return retValue;
        }

        /// <summary>
        /// Same as CheckLoginPermis, except that true is passed as the third argument of Execute.
        /// </summary>
        public static bool CheckLoginPermisSuperv(int securityId, int executeId)
        {
            SOLRITRAFormInstantPermission formInstPerm = new SOLRITRAFormInstantPermission();
            return formInstPerm.Execute(securityId, executeId, true);
        }

        public static bool CheckLoginPermisSuperv(int securityId, int executeId, out string userName)
        {
            SOLRITRAFormInstantPermission formInstPerm = new SOLRITRAFormInstantPermission();
            bool retValue = formInstPerm.Execute(securityId, executeId, true);
            userName = formInstPerm.UserName;
            return retValue;
        }
    }
}
