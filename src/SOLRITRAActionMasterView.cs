using System.Windows.Forms;

using CyroTro;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Registers the action with a caption taken from the resource key SLibCaptionActionVisao and
    /// the values "G" and 0 passed to ActionInfo.
    /// </summary>
    [ActionInfo(typeof(Resources), "SLibCaptionActionVisao", "G", 0)]
    public class SOLRITRAActionMasterView : SOLRITRAActionView
    {
        /// <summary>
        /// Grouping is allowed unless turned off, and the saved grouping starts empty.
        /// </summary>
        bool _masterAllowGroup = true;
        string _masterDefaultGroupColumns = "";

        /// <summary>
        /// Retorna do tipo desta action
        /// </summary>
        protected override SOLRITRAFormView CreateFormView()
        {
            return new SOLRITRAFormMasterView();
        }

        /// <summary>
        /// Método responsavel por permitir o uso do menu de agrupamentos dos masters
        /// </summary>
        public bool MasterAllowGroup
        {
            get { return _masterAllowGroup; }
            set { _masterAllowGroup = value; }
        }

        /// <summary>
        /// Método responsavel por guardar os dados do ultimo agrupamento utilizado do master
        /// </summary>
        public string MasterDefaultGroupColumns
        {
            get { return _masterDefaultGroupColumns; }
            set { _masterDefaultGroupColumns = value; }
        }
    }
}
