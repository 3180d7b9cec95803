/*
 * Nested structs that serve only as holders of const values: a native error number, a console
 * trace tag, a registry key string, relative paths for two console tools, default names and
 * placeholder tokens.
 */
namespace JalviLia
{
    internal struct NATIVE_ERROR
    {
        public const int ERROR_NO_APP_ASSOCIATED = 1155;
    }

    internal struct VelraBexInfo
    {
        // for Console
        public const string TRACE_INFO = "[:::CONSOLE:::]";

        public const string REGISTRYKEY = "{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}";
        
        // these paths apply for the console only
        public const string DBinstaller_RELATIVE_PATH = ".\\DBInstall\\DbInstaller.exe";
        /// <summary>
        /// Like the DbInstaller path, this starts with ".\\", so it resolves against the process's
        /// current directory, which need not be the executable's folder.
        /// </summary>
        public const string SignTool_RELATIVE_PATH = ".\\SignTool\\SignTool.exe";

        #region Default
        public struct Default
        {
            public const string PRODUCT = "Velrabex Endpoint Security";
            public const string COMPANY = "Velrabex";
            public const string REG_COMPANY = "Velrabex";
        }
        #endregion

        #region Localize
        internal struct Localize
        {
            public const string kPRODUCT = "%PRODUCT%";
            public const string kCOMPANY = "%COMPANY%";
            public const string kCONSOLE = "%CONSOLE%";
        }
        #endregion

        public const string EXTRANET = "https://myvelrabex.example/";

    }
}
