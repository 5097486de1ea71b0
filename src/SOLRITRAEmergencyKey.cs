/*
 * Validates the emergency key stored on the security server against the session's system date.
 */
using System;
using System.Windows.Forms;
using CyroTro;
using CyroTro.Client;

namespace CyroTro.WinForms
{
  public class SOLRITRAEmergencyKey
  {
    public static bool CheckEmergencyKey()
    {
      return CheckEmergencyKey(false);
    }

    /// <summary>
    /// With onlyCheck false, a missing or rejected key opens a dialog. Confirming it stores the
    /// entered key on the server and returns true, while cancelling returns false.
    /// </summary>
    public static bool CheckEmergencyKey(bool onlyCheck)
    {
      IRMSSecurityUtilsServer server = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");
      String key = null;
      key = server.GetEmergencyKey();
      if (!String.IsNullOrEmpty(key))
        if (server.CheckEmergencyKey(key, SOLRITRASession.Context.DataSistema))
          return true;
      if (!onlyCheck)
      {
        using (SOLRITRAFormEmergencyKey form = new SOLRITRAFormEmergencyKey())
        {
          if (form.ShowDialog() == DialogResult.OK)
          {
            server.SetEmergencyKey(form.GetKey());
            return true;
          }
          else
            return false;
        }
      }
      else
        return false;
    }
  }
}
