// Namespaces that 011/012/013 files name in using directives and that hold none of their types.
namespace DalsaVio._EventArgs { }
namespace DalsaVio._Security { }
namespace DalsaVio.Ctx { }
namespace DalsaVio.VelraBex._Types._Utils { }
namespace DalsaVio.VelraBex.DirectoryInterface.Services { }
