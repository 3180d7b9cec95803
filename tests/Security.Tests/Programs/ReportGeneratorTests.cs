/*
 * Exercises the GarriRix report generator in two ways. Argument errors are checked by running the
 * real executable. Report generation goes through its GeneratorSrv class, loaded by reflection,
 * with RowsDao in place of the database query. RowsDao keeps the parsed parameters, so a test can
 * check parsing, and can check that a failed parse never reached the query. The mail test runs the
 * generator in a separate AppDomain whose configuration points SmtpClient at a one-connection
 * listener inside the test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using DalsaVio.VelraBex.Excel.Data;
using DalsaVio.VelraBex.Excel.Data.Impl;
using DalsaVio.VelraBex.Excel.Entities;
using DalsaVio.VelraBex.Excel.Services.Impl;
using Xunit;

namespace Security.Tests.Programs
{
    public class ReportGeneratorTests
    {
        /// <summary>
        /// Loaded once by assembly name and used by the reflection-based tests.
        /// </summary>
        static readonly Assembly Exe = Assembly.Load("DalsaVio.VelraBex.GarriRix");

        // Takes the place of the SQL Server query: keeps the parsed parameters, returns rows built here.
        public sealed class RowsDao : IReportDataDao
        {
            /// <summary>
            /// Stays null until SelectData runs.
            /// </summary>
            public ReportParameters Parameters;

            public ReportData SelectData(ReportDefinition definition, ReportParameters parameters)
            {
                Parameters = parameters;
                var table = new DataTable();
                table.Columns.Add("Hostname");
                table.Columns.Add("Source");
                // Each row holds a case the CSV writer must handle. The first has semicolons and
                // quotes, the second a DBNull, and the third a quote and a CRLF.
                table.Rows.Add("pc;1", "say \"hi\"; bye");
                table.Rows.Add("pc2", DBNull.Value);
                table.Rows.Add("pc\"3", "a\r\nb");
                var data = new DataSet();
                data.Tables.Add(table);
                return new ReportData { Data = data };
            }
        }

        // The program's own GeneratorSrv on the static report catalogue.
        static void Generate(IReportDataDao dao, string outFile, Dictionary<string, string> parameters, Dictionary<string, string> recipients)
        {
            var type = Exe.GetType("DalsaVio.VelraBex.GarriRix.GeneratorSrv");
            var generator = Activator.CreateInstance(type, true);
            // ReportGeneratorSrv is set before GenerateReport, so the static catalogue supplies
            // the BlockedFiles definition and the given DAO supplies the rows.
            type.GetProperty("ReportGeneratorSrv").SetValue(generator, new ReportGeneratorSrv { ReportDefinitionDao = new ReportDefinitionDaoStatic(), ReportDataDao = dao });
            try
            {
                type.GetMethod("GenerateReport").Invoke(generator, new object[] { "BlockedFiles", outFile, parameters, recipients });
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the generator's own exception so that Assert.Throws sees
                // ArgumentException rather than the reflection wrapper.
                throw e.InnerException;
            }
        }

        // an odd argument count, a parameter with no value
        [Theory]
        [InlineData("-report")]
        [InlineData("-report AgentStatus -parameter Top=")]
        public void BadArgumentsPrintUsage(string arguments)
        {
            var mono = Type.GetType("Mono.Runtime") != null;
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DalsaVio.VelraBex.GarriRix.exe");
            // Under Mono the executable is started through mono, with its quoted path as the first
            // argument; otherwise it runs directly.
            var start = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + arguments)
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                // Both streams are read before WaitForExit because the usage text is accepted on
                // either.
                var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                // Exit code 1 and the usage prefix are expected for both argument lists.
                Assert.Equal(1, process.ExitCode);
                Assert.StartsWith("usage: -report <report id>", output);
            }
        }

        [Fact]
        public void ParametersAreParsedAndReportWrittenAsCsv()
        {
            var dao = new RowsDao();
            var outFile = Path.GetTempFileName();
            // Each value arrives as text: "5" must become the integer Top, the date text must
            // become StartDate, and a=b must pass through unchanged, equals sign included.
            Generate(dao, outFile, new Dictionary<string, string> { { "Top", "5" }, { "StartDate", "2026-01-02" }, { "Host", "a=b" } }, new Dictionary<string, string>());
            Assert.Equal(5, dao.Parameters.Top);
            Assert.Equal(new DateTime(2026, 1, 2), dao.Parameters.StartDate);
            Assert.Equal("a=b", dao.Parameters.Host);
            var nl = Environment.NewLine;
            // Fields containing ; or a quote are wrapped in quotes with inner quotes doubled, so
            // pc;1 becomes "pc;1". DBNull becomes an empty field, giving pc2;. The CRLF field is
            // quoted and keeps its line break. Every record ends with Environment.NewLine, and the
            // file is read as ISO-8859-1.
            Assert.Equal("Hostname;Source" + nl + "\"pc;1\";\"say \"\"hi\"\"; bye\"" + nl + "pc2;" + nl + "\"pc\"\"3\";\"a\r\nb\"" + nl, File.ReadAllText(outFile, Encoding.GetEncoding("iso-8859-1")));
        }

        [Fact]
        public void UnknownParameterStopsBeforeTheQuery()
        {
            var dao = new RowsDao();
            // The lowercase name top is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => Generate(dao, null, new Dictionary<string, string> { { "top", "5" } }, new Dictionary<string, string>()));
            // Parameters still null shows that SelectData never ran.
            Assert.Null(dao.Parameters);
        }

        /// <summary>
        /// MarshalByRefObject lets the test call Run through a proxy into the other AppDomain, so
        /// the generator runs under that domain's configuration file.
        /// </summary>
        public sealed class MailRun : MarshalByRefObject
        {
            public void Run()
            {
                // No parameters and no output file, and two recipients keyed by their own address.
                Generate(new RowsDao(), null, new Dictionary<string, string>(), new Dictionary<string, string> { { "a@localhost", "a@localhost" }, { "b@localhost", "b@localhost" } });
            }
        }

        [Fact]
        public void ReportIsMailedToEachRecipient()
        {
            // The program's SmtpClient takes its server from the config file: here a one-mail SMTP listener of the test.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = new StringBuilder();
            var server = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 localhost");
                    bool data = false;
                    // Outside DATA, each command gets a reply: 354 for DATA and 250 for anything
                    // else. Inside DATA, lines are only recorded until the lone dot, which gets
                    // 250. The loop stops at QUIT or at the end of the stream.
                    for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT");)
                    {
                        received.AppendLine(line);
                        if (!data || line == ".")
                            writer.WriteLine(!data && line.StartsWith("DATA") ? "354 go" : "250 OK");
                        // Enters the data state on DATA and leaves it on a line holding a single
                        // dot.
                        data = data ? line != "." : line.StartsWith("DATA");
                    }
                    writer.WriteLine("221 bye");
                }
            });
            server.Start();
            var config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><system.net><mailSettings><smtp from=\"reports@localhost\"><network host=\"127.0.0.1\" port=\"" + ((IPEndPoint)listener.LocalEndpoint).Port + "\" /></smtp></mailSettings></system.net></configuration>");
            // The new domain finds assemblies in the test's base directory and reads the temporary
            // file as its configuration.
            var domain = AppDomain.CreateDomain("mail", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                ((MailRun)domain.CreateInstanceAndUnwrap(typeof(MailRun).Assembly.FullName, typeof(MailRun).FullName)).Run();
            }
            finally
            {
                AppDomain.Unload(domain);
                // The join is bounded to five seconds, so a server thread still waiting for a
                // connection cannot hang the test.
                server.Join(5000);
                listener.Stop();
            }
            var mail = received.ToString();
            // One RCPT TO per recipient; the subject and the attachment name come from the
            // BlockedFiles report.
            Assert.Contains("RCPT TO:<a@localhost>", mail);
            Assert.Contains("RCPT TO:<b@localhost>", mail);
            Assert.Contains("Subject: Blocked Files", mail);
            Assert.Contains("BlockedFiles.csv", mail);
        }
    }
}
