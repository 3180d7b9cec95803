/*
 * Runs one report end to end: it fetches the definition by id, turns the string parameters into a
 * typed parameter object, selects the data, formats it to bytes, then writes a file and sends a
 * mail from those same bytes. The report service must be set through the write-only property
 * before GenerateReport is called. The file and mail steps are each skipped on their own: a null
 * output path means no file, and an empty recipient set means no mail.
 */
using DalsaVio.VelraBex.Excel.Entities;
using DalsaVio.VelraBex.Excel.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;

namespace DalsaVio.VelraBex.GarriRix
{
    internal sealed class GeneratorSrv
    {
        private IReportGeneratorSrv _reportGeneratorSrv;
        public IReportGeneratorSrv ReportGeneratorSrv { set { _reportGeneratorSrv = value; } }

        /// <summary>
        /// The file is written before the mail is sent, so an exception while writing stops the
        /// mail. The attachment is built from the in-memory bytes, not read back from disk.
        /// </summary>
        public void GenerateReport(string reportId, string reportOutputFile, IDictionary<string, string> reportParameters, IDictionary<string, string> reportRecipients)
        {
            var definition = _reportGeneratorSrv.SelectReportDefinition(reportId);
            var parameters = PrepareParameters(reportParameters);
            var data = _reportGeneratorSrv.SelectData(definition, parameters);
            var bytes = _reportGeneratorSrv.FormatReport(definition, data);
            WriteOutputFile(bytes, reportOutputFile);
            SendMailMessage(definition, bytes, reportOutputFile, reportRecipients);
        }

        /// <summary>
        /// Key matching is case-sensitive, so "top" is rejected. Any unknown key throws
        /// ArgumentException. Bad numbers or dates throw from int.Parse or DateTime.Parse; for
        /// example, Top="10" sets Top to 10, while Top="ten" throws FormatException. An empty
        /// dictionary returns a ReportParameters left at its defaults.
        /// </summary>
        private static ReportParameters PrepareParameters(IDictionary<string, string> reportParameters)
        {
            var parameters = new ReportParameters();
            foreach (var item in reportParameters)
            {
                switch (item.Key)
                {
                    case "Top":
                        parameters.Top = int.Parse(item.Value);
                        break;
                    case "StartDate":
                        parameters.StartDate = DateTime.Parse(item.Value);
                        break;
                    case "EndDate":
                        parameters.EndDate = DateTime.Parse(item.Value);
                        break;
                    case "Host":
                        parameters.Host = item.Value;
                        break;
                    case "User":
                        parameters.User = item.Value;
                        break;
                    case "Device":
                        parameters.Device = item.Value;
                        break;
                    default:
                        throw new ArgumentException($"The parameter '{item.Key}' is not supported.");
                }
            }
            return parameters;
        }

        /// <summary>
        /// Only the dictionary keys are used as addresses, and an address MailAddress cannot parse
        /// throws before anything is sent.
        /// </summary>
        private void SendMailMessage(ReportDefinition definition, byte[] bytes, string reportOutputFile, IDictionary<string, string> reportRecipients)
        {
            if (reportRecipients.Count == 0)
            {
                return;
            }
            var message = new MailMessage();
            message.Subject = definition.Title;
            // Empty, as .NET reads a null body; Mono fails on a null body with attachments.
            message.Body = string.Empty;
            foreach (var recipient in reportRecipients.Keys)
            {
                var address = new MailAddress(recipient);
                message.To.Add(address);
            }
            // With "-out reports/top.csv" the attachment is named "top.csv". Without an output
            // file the definition Id plus ".csv" is used.
            string fileName =  reportOutputFile != null ? Path.GetFileName(reportOutputFile) : definition.Id + ".csv";
            message.Attachments.Add(new Attachment(new MemoryStream(bytes), fileName, "text/csv"));
            // The parameterless SmtpClient takes its host and delivery settings from the
            // application configuration, since none are set here.
            var client = new SmtpClient();
            client.Send(message);
        }

        /// <summary>
        /// A null path skips writing. Otherwise File.WriteAllBytes creates the file or overwrites
        /// an existing one.
        /// </summary>
        private void WriteOutputFile(byte[] bytes, string reportOutputFile)
        {
            if (reportOutputFile == null)
            {
                return;
            }
            File.WriteAllBytes(reportOutputFile, bytes);
        }
    }
}
