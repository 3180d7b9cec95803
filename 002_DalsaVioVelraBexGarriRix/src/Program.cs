/*
 * Console entry point for report generation. It checks that both connection strings exist, then
 * parses the command line into static fields. Next it wires two database accessors, the definition
 * and data DAOs and the report service into a GeneratorSrv, and runs one report. Configuration is
 * checked before the arguments, so a missing connection string throws even when the usage is
 * wrong. Any usage error ends the process with exit code 1 through ShowUsage.
 */
using DalsaVio.VelraBex.Excel.Data.Impl;
using System;
using System.Collections.Generic;
using System.Configuration;
using Services = DalsaVio.VelraBex.Excel.Services;

namespace DalsaVio.VelraBex.GarriRix
{
    class Program
    {
        static string _reportId = null;
        static string _reportOutputFile = null;
        /// <summary>
        /// A repeated parameter name keeps its last value.
        /// </summary>
        static Dictionary<string, string> _reportParameters = new Dictionary<string, string>();
        /// <summary>
        /// Each address maps to itself, so repeating the same -to gives one recipient.
        /// </summary>
        static Dictionary<string, string> _reportRecipients = new Dictionary<string, string>();

        static void Main(string[] args)
        {
            // read the connection strings
            var logConnectionStrings = ConfigurationManager.ConnectionStrings["VelraBex"];
            // Both checks throw the same message, so the text does not tell which string is
            // missing.
            if (logConnectionStrings == null)
                throw new ArgumentException("The connection string is not configured in the app.config.");
            var confConnectionStrings = ConfigurationManager.ConnectionStrings["VelraBexConf"];
            if (confConnectionStrings == null)
                throw new ArgumentException("The connection string is not configured in the app.config.");

            // analyze the command line
            ParseArguments(args);

            // build the DAO
            var logAccessor = new DbAccessor { Provider = logConnectionStrings.ProviderName, ConnectionString = logConnectionStrings.ConnectionString };
            var confAccessor = new DbAccessor { Provider = confConnectionStrings.ProviderName, ConnectionString = confConnectionStrings.ConnectionString };
            var definitionsDao = new ReportDefinitionDaoStatic();
            var srv = new Services.Impl.ReportGeneratorSrv { ReportDefinitionDao = definitionsDao };
            // The data DAO gets both accessors: Accessor uses the "VelraBex" connection and
            // Accessor2 uses "VelraBexConf".
            var dao = new ReportDataDao { Accessor = logAccessor, Accessor2 = confAccessor };

            // build the service
            srv.ReportDataDao = dao;

            // generate the report
            var generator = new GeneratorSrv { ReportGeneratorSrv = srv };
            generator.GenerateReport(_reportId, _reportOutputFile, _reportParameters, _reportRecipients);
        }

        /// <summary>
        /// Every option is optional except -report, and a missing report id exits with the usage
        /// text.
        /// </summary>
        private static void ParseArguments(string[] args)
        {
            ParseCommandLine(args);
            if (_reportId == null)
            {
                ShowUsage();
            }
        }

        private static void ParseCommandLine(string[] args)
        {
            // An odd count means some flag lacks its value. Checking the count first keeps args[i
            // + 1] in range inside the loop.
            if((args.Length % 2) != 0)
            {
                ShowUsage();
                return;
            }
            for(int i = 0; i < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "-report":
                        _reportId = args[i + 1];
                        break;
                    case "-out":
                        _reportOutputFile = args[i + 1];
                        break;
                    case "-parameter":
                        var data = args[i + 1];
                        // The split is at the first '=', so the value may contain more: "Host=a=b"
                        // gives name "Host" and value "a=b". A name with no value ("Top=") shows
                        // the usage.
                        var index = data.IndexOf('=');
                        if(index < 0 || index == data.Length - 1)
                        {
                            ShowUsage();
                            return;
                        }
                        var parameterName = data.Substring(0, index);
                        var parameterValue = data.Substring(index + 1);
                        _reportParameters[parameterName] = parameterValue;
                        break;
                    case "-to":
                        // The address is stored as both key and value, which matches
                        // SendMailMessage reading only the keys.
                        _reportRecipients[args[i + 1]] = args[i + 1];
                        break;
                    // An unknown flag, or a value found where a flag was expected, ends with the
                    // usage text.
                    default:
                        ShowUsage();
                        return;
                }
            }
        }

        /// <summary>
        /// Environment.Exit ends the process with code 1, so control never returns to the caller
        /// after the usage line is printed.
        /// </summary>
        private static void ShowUsage()
        {
            Console.WriteLine("usage: -report <report id> (-out <report output file>)? (-parameter <parameter name=parameter value>)* (-to <recipient>)*");
            Environment.Exit(1);
        }
    }
}
