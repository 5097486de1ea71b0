// Namespaces that the code imports and that hold no type of their own yet.
namespace CyroTro.Communication { }
namespace CyroTro.Exceptions { }
namespace CyroTro.ImpExp { }
namespace CyroTro.Importer { }
namespace CyroTro.Jobs.Common { }
namespace CyroTro.Localization { }
namespace CyroTro.Report { }
namespace CyroTro.Reports { }
namespace CyroTro.Retaguarda { }
namespace CyroTro.SOLRITRAParts { }
namespace CyroTro.UI { }
namespace CyroTro.UserInfo { }
namespace CyroTro.Utils { }
namespace CyroTro.Utils.DsgLabelProperty { }
namespace CyroTro.Version { }
namespace CyroTro.WinForms.Controls { }
namespace CyroTro.WinForms.Service { }
