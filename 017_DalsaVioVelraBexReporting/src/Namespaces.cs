// Namespaces that 017's files name in using directives and that hold none of their types.
namespace DalsaVio._Controls.Winform.Colors { }
namespace DalsaVio._Controls.Winform.Paging { }
namespace DalsaVio._Utils.AsyncTool { }
namespace DalsaVio.VelraBex.Types.Helpers { }
namespace DalsaVio.VelraBex.Types.Classes.Helpers { }
namespace DalsaVio.VelraBex._Interfaces { }
namespace DalsaVio.VelraBex.Utils { }
namespace DalsaVio.VelraBex.Reporting.Controls { }
