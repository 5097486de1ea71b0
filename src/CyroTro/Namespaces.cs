// Namespaces that the code imports and that hold no type of their own yet.
namespace CyroTro.Communication { }
namespace CyroTro.Exceptions { }
namespace CyroTro.Importer { }
namespace CyroTro.Jobs.Common { }
namespace CyroTro.Localization { }
namespace CyroTro.Reports { }
namespace CyroTro.Retaguarda { }
namespace CyroTro.UI { }
namespace CyroTro.UserInfo { }
namespace CyroTro.Utils { }
namespace CyroTro.Utils.DsgLabelProperty { }
namespace CyroTro.WinForms.Controls { }
