using System.Data;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Implementa a interface IRMSControl
    /// </summary>
    public interface IRMSControl
    {
        /// <summary>
        /// Coluna principal do controle.
        /// </summary>
        DataColumn MainColumn { get;}

        /// <summary>
        /// Binding source that the control is bound to, alongside MainColumn.
        /// </summary>
        SOLRITRABindingSource MainBindingSource { get;}

        /// <summary>
        /// Informa se o controle deve formatar o tamanho máximo do texto
        /// </summary>
        bool FormatFromMetaData { get;}

        void UpdateFromMetaData();
        
        PropertyLabel Label { get; }

        int DefaultWidth { get;}

        int DefaultHeight { get;}
    }

    public interface IRMSMashup
    {
        void Initialize(Form formData, ToolBarButton formButton);
    }

    public interface ISupportToolTip
    {
        void SetToolTip(SOLRITRAToolTip toolTip, string toolTipText);
    }

    /// <summary>
    /// One callback for each DataRow change kind, so an implementer can mirror added, modified and
    /// deleted rows.
    /// </summary>
    public interface IRMSFormUpdateSync
    {
        void SyncAddedRow(DataRow addedRow);
        void SyncModifiedRow(DataRow modifiedRow);
        void SyncDeletedRow(DataRow deletedRow);
    }
}
