// Namespaces that files of the wizard name in a using line and nothing else declares.
namespace DalsaVio.VelraBex.DBInstaller.Properties { }
namespace DalsaVio.VelraBex.Types.Parameters { }
namespace DalsaVio.VelraBex._Controls.Skins { }
namespace DalsaVio.VelraBex.Security { }
namespace DalsaVio._Forms { }
