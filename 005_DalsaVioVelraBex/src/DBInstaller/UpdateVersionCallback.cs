/*
 * Runs version-specific database upgrade steps, chosen at runtime by turning a version string into
 * a method name and calling it by reflection. Version3_0_7_0 converts the stored timestamps in
 * several tables from local time to UTC by calling UpdateLocalToUtc once per table. Every
 * exception is caught and discarded, both in Update and in the version method.
 */
using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.DBInstaller
{
    public sealed class UpdateVersionCallback
    {
        private UpdateVersionCallback()
        {

        }

        public static void Update(IDatabaseClient client, string version, bool isUpdate)
        {
            try
            {

                // A null or empty version does nothing.
                if (version == null || version.Length <= 0)
                    return;

                //Global methode by version
                string methodeName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Version{0}", version.Replace(".", "_"));

                MethodInfo info = typeof(UpdateVersionCallback).GetMethod(methodeName);
                if (info == null)
                    return;

                info.Invoke(null, new object[] { client });

            }
            catch
            {
            }
        }

        static void UpdateLocalToUtc(IDatabaseClient client, string database)
        {
            TimeZone currentTimeZone = System.TimeZone.CurrentTimeZone;
            string dateFormat = "yyyy-MM-dd HH:mm:ss";

            DateTime createDate = DateTime.MinValue;
            DateTime updateDate = DateTime.MinValue;
            DateTime lockDate = DateTime.MinValue;

            string guid = string.Empty;

            using (DataSet dataSet = new DataSet())
            {

                dataSet.Locale = CultureInfo.InvariantCulture;

                // Reads all rows of the given table in the velrabex3 database. The table name is
                // put into the SQL as is, and callers pass fixed names.
                client.ExecuteSelect(dataSet, "USE velrabex3\r\n" +
                    "SELECT guid, createDate, updateDate, lockDate FROM " + database);

                if (dataSet.Tables.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        // The row index order matches the SELECT column order: guid, createDate,
                        // updateDate, lockDate. A DBNull date makes its cast throw, which ends the
                        // conversion of this table.
                        guid = row[0] as string;
                        createDate = (DateTime)row[1];
                        updateDate = (DateTime)row[2];
                        lockDate = (DateTime)row[3];

                        // Single quotes in the guid are doubled before it goes into the literal.
                        // The dates use the yyyy-MM-dd HH:mm:ss format, which matches CONVERT
                        // style 20. For example, 14:30:00 stored by a machine at UTC+2 is written
                        // back as 12:30:00.
                        var updateQuery =
                            string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                "USE velrabex3\r\n" +
                                "UPDATE [dbo].[{0}] SET [createDate] =  CONVERT (Datetime, '{2}', 20), [updateDate] =  CONVERT (Datetime, '{3}', 20), [lockDate] =  CONVERT (Datetime, '{4}', 20) " +
                                 "WHERE guid = '{1}'",
                                database, (guid ?? string.Empty).Replace("'", "''"),
                                currentTimeZone.ToUniversalTime(createDate).ToString(dateFormat, System.Globalization.CultureInfo.InvariantCulture),
                                currentTimeZone.ToUniversalTime(updateDate).ToString(dateFormat, System.Globalization.CultureInfo.InvariantCulture),
                                currentTimeZone.ToUniversalTime(lockDate).ToString(dateFormat, System.Globalization.CultureInfo.InvariantCulture));

                        using (var ds = client.ExecuteSelect(updateQuery))
                            guid = string.Empty;
                    }
                }
            }
        }

        public static void Version3_0_7_0(IDatabaseClient client)
        {
            try
            {
                // The tables are converted in this order. An exception on any table ends the whole
                // step, leaving the tables after it unchanged, and the catch below discards it.
                UpdateLocalToUtc(client, "db_environment");
                UpdateLocalToUtc(client, "db_policy");

                UpdateLocalToUtc(client, "db_btest");
                UpdateLocalToUtc(client, "db_baction");
                UpdateLocalToUtc(client, "db_enforcement");
                UpdateLocalToUtc(client, "db_config");
                UpdateLocalToUtc(client, "db_master");
                UpdateLocalToUtc(client, "db_slave");
                UpdateLocalToUtc(client, "db_network");
            }
            catch
            {

            }
        }

    }
}
