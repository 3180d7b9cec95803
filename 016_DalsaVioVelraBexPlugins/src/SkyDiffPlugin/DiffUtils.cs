/*
 * Packs diff items for storage. GetDiffData serializes an ISkyDiffItem to indented XML with no
 * declaration and no namespaces, and Compress gzips those bytes behind a 4-byte prefix that holds
 * the uncompressed length. PushDiffInDataBase sends such a buffer, with the object name, action
 * and type, to the sk_history_set stored procedure. Each method logs exceptions through Logger and
 * reports failure by returning null or false instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using DalsaVio._Utils;
using DalsaVio.VelraBex.PluginsInterface;

namespace DalsaVio.VelraBex.Plugins.SkyDiffPlugin
{
    internal static class DiffUtils
    {
        /// <summary>
        /// Output layout: bytes 0-3 hold buffer.Length from BitConverter in the machine's byte
        /// order, followed by the gzip data. For example, a 1000-byte input that compresses to 300
        /// bytes gives a 304-byte result whose first four bytes encode 1000.
        /// </summary>
        public static byte[] Compress(byte[] buffer)
        {
            try
            {
                using (MemoryStream compressedMemoryStream = new MemoryStream())
                {
                    // leaveOpen is true so that disposing the GZipStream, which writes the gzip
                    // trailer, leaves the memory stream readable for the copy below.
                    using (var compressionStream = new GZipStream(compressedMemoryStream, CompressionMode.Compress, true))
                    {
                        compressionStream.Write(buffer, 0, buffer.Length);
                    }

                    compressedMemoryStream.Position = 0;
                    using (var resultStream = new MemoryStream())
                    {
                        var compressedBuffer = new byte[compressedMemoryStream.Length];

                        compressedMemoryStream.Read(compressedBuffer, 0, compressedBuffer.Length);
                        var finalBuffer = new byte[compressedBuffer.Length + 4];

                        Buffer.BlockCopy(compressedBuffer, 0, finalBuffer, 4, compressedBuffer.Length);
                        Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, finalBuffer, 0, 4);

                        return finalBuffer;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.nolog, false);
            }

            return null;
        }

        public static byte[] GetDiffData(ISkyDiffItem diffElement)
        {
            // If serialization fails, data stays empty, and Compress still returns a zero length
            // prefix followed by gzip framing for no input.
            byte[] data = new byte[0];
            try
            {
                XmlSerializer systemSerializer = new XmlSerializer(typeof(SkyDiffItem));
                using (Stream xmlStream = new MemoryStream())
                {
                    var settings = new XmlWriterSettings() { OmitXmlDeclaration = true, Indent = true };

                    using (var writer = XmlWriter.Create(xmlStream, settings))
                    {
                        var emptyNamespaces = new XmlSerializerNamespaces();
                        emptyNamespaces.Add(String.Empty, String.Empty); //Remove all namespaces
                        systemSerializer.Serialize(writer, diffElement, emptyNamespaces);
                    }

                    // The writer is already disposed at this point, so all the XML has been
                    // flushed into the stream before its length is taken and it is rewound for
                    // reading.
                    data = new byte[xmlStream.Length];
                    xmlStream.Position = 0;
                    xmlStream.Read(data, 0, data.Length);
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.nolog, false);
            }

            return Compress(data);
        }

        public static bool PushDiffInDataBase(IDatabaseClient db, string objectName, string action, string xType, byte[] diffBuffer)
        {
            try
            {
                return db.ExecuteStoredProcedure(
                                                "sk_history_set",
                                                new SqlParameter("@obj_name", objectName),
                                                new SqlParameter("@action", action),
                                                new SqlParameter("@xtype", xType),
                                                new SqlParameter("@diff", diffBuffer));
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.nolog, false);
                return false;
            }
        }
    }
}
