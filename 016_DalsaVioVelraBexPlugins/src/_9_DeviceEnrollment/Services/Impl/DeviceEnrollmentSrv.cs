/*
 * Coordinates device enrollment between a file-system store, a database and a directory service,
 * using four data-access objects set once in the constructor. Enroll writes to the file-system
 * store first and falls back to a database pre-enrollment when that fails; Revoke undoes both.
 * UpdateAutoEnrolledDevices takes a database batch lock, turns new enrollment logs into database
 * enrollments on a task while keeping the lock alive, then records the last processed log id.
 * ReadPreEnrollmentFile turns a CSV into checked PreEnrolled entities that PreEnroll then writes
 * in one transaction, and the two Generate methods export current pre-enrolled or revoked devices
 * as semicolon-separated text.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DalsaVio.Extensions.Dictionary;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Types;
using DalsaVio._Utils;
using DeviceEnrollmentEntity = DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities.DeviceEnrollment;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services.Impl
{
    public sealed class DeviceEnrollmentSrv : IDeviceEnrollmentSrv
    {
        /// <summary>
        /// The four data-access fields are assigned only in the constructor and never reassigned,
        /// so the service holds no other mutable state between calls.
        /// </summary>
        private IDeviceDetectionDao _deviceDetectionDao;
        private DirectoryInterface.IDirectoryDao _directoryUserDao;
        private IDeviceEnrollmentDao _deviceEnrollmentDao;
        private IEnrollmentFileDao _enrollmentFileDao;

        public DeviceEnrollmentSrv(IDeviceDetectionDao deviceDetectionDao,
            DirectoryInterface.IDirectoryDao directoryUserDao, IDeviceEnrollmentDao deviceEnrollmentDao,
            IEnrollmentFileDao enrollmentFileDao)
        {
            _deviceDetectionDao = deviceDetectionDao;
            _directoryUserDao = directoryUserDao;
            _deviceEnrollmentDao = deviceEnrollmentDao;
            _enrollmentFileDao = enrollmentFileDao;
        }

        /// <summary>
        /// Pass-through to the detection object, with no filtering or error handling added.
        /// </summary>
        public IList<DeviceIdentification> DetectDevices()
        {
            return _deviceDetectionDao.DetectDevices();
        }

        public IList<DirectoryInterface.Entities.User> AutoCompleteUsers(string name)
        {
            // Only the text before the first '/' is sent to the directory, so "smith/x" is
            // searched as "smith"; a '/' at index 0 leaves the name whole because of the > 0 test.
            // A null name throws here, before the try.
            int posBackSlash = name.IndexOf('/');
            if (posBackSlash > 0)
            {
                name = name.Substring(0, posBackSlash);
            }
            // Directory failures are logged silently and turn into a null result, so callers must
            // accept null as well as an empty list; exceptions of any other type propagate.
            IList<DirectoryInterface.Entities.User> directoryUsers = null;
            try
            {
                directoryUsers = _directoryUserDao.AutoCompleteUsers(name);
            }
            catch (DirectoryException exception)
            {
                Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", exception.Message), eMessageSeverity.SilentError);
            }
            return directoryUsers;
        }

        public IList<DirectoryInterface.Entities.User> SearchUsers(UserFilter filter)
        {
            // Same contract as AutoCompleteUsers: null on DirectoryException and other exceptions
            // propagate, but here the raw exception message is logged without the localized
            // wrapper.
            IList<DirectoryInterface.Entities.User> directoryUsers = null;
            try
            {
                directoryUsers = _directoryUserDao.SearchUsers(filter);
            }
            catch (DirectoryException exception)
            {
                Logger.Instance.LogUserMessage(exception.Message, eMessageSeverity.SilentError);
            }
            return directoryUsers;
        }

        public IList<DeviceEnrollmentEntity> SearchEnrollments(DeviceEnrollmentFilter filter)
        {
            return _deviceEnrollmentDao.Search(filter);
        }

        public void Revoke(DeviceEnrollmentEntity enrollment)
        {
            // Only Enrolled entries are revoked in the file system, matching Enroll, which sets
            // Enrolled only after the file-system step succeeded. A file-system failure is
            // swallowed on purpose.
            if (enrollment.State == DeviceEnrollmentStates.Enrolled)
            {
                try
                {
                    _enrollmentFileDao.Revoke(enrollment);
                }
                catch
                {
                    // Failure to revoke in file system should not stop SQL revocation.
                }
            }
            // The database revocation runs for every state; if it throws, the notification below
            // is skipped.
            _deviceEnrollmentDao.Revoke(enrollment);
            Server.NotifyServerRessourcesChange();
        }

        public void Enroll(DeviceEnrollmentEntity enrollment)
        {
            // KeyId must split on '-' into at least three non-empty parts whose first two parse as
            // non-zero decimal Int32 values: "1234-5678-ABC" passes, while "0-5678-ABC" and
            // "1234-5678" fail. Empty parts are dropped, so "1234--5678-ABC" still gives three. A
            // null KeyId throws here, outside the try.
            string[] splitedKeyId = enrollment.KeyId.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (splitedKeyId.Count() < 3 || Int32.Parse(splitedKeyId[0]) == 0 || Int32.Parse(splitedKeyId[1]) == 0)
                {
                    // The bare exception only routes control to the catch, which also catches
                    // format and overflow errors from Int32.Parse, so every invalid key surfaces
                    // as the same localized ArgumentException.
                    throw new Exception();
                }
            }
            catch
            {
                throw new ArgumentException(string.Format(Messages.GetString("invalid value: {0}"), string.Format(Messages.GetString("{0}={1}"), Messages.GetString("__g_label_enroll_device"), enrollment.KeyId)));
            }

            // Any failure of the file-system enrollment, whatever its type, is swallowed and
            // downgrades the call to a database-only pre-enrollment.
            bool preEnroll = false;
            try
            {
                _enrollmentFileDao.Enroll(enrollment);
            }
            catch
            {
                preEnroll = true;
            }

            if (preEnroll)
            {
                // A false result from the database is an error, and the entity's State is changed
                // only when pre-enrollment succeeded.
                if (!_deviceEnrollmentDao.PreEnroll(enrollment))
                {
                    throw new ArgumentException(Messages.GetString("__g_enrollment_preenrollment_failed__"));
                }
                enrollment.State = DeviceEnrollmentStates.PreEnrolled;
            }
            else
            {
                // The flag lets the InvalidOperationException be thrown after the try, so the
                // catch below doesn't run and revoke the file-system entry a second time.
                bool databaseEnrollFailed = false;
                try
                {
                    // If the database enroll reports false, the file-system enrollment is undone
                    // and an exception is raised.
                    if (!_deviceEnrollmentDao.Enroll(enrollment))
                    {
                        _enrollmentFileDao.Revoke(enrollment);
                        databaseEnrollFailed = true;
                    }
                    else
                    {
                        enrollment.State = DeviceEnrollmentStates.Enrolled;
                    }
                }
                catch
                {
                    // A database exception also undoes the file-system step, then rethrows the
                    // original exception unchanged.
                    _enrollmentFileDao.Revoke(enrollment);
                    throw;
                }
                if (databaseEnrollFailed)
                {
                    throw new InvalidOperationException(Messages.GetString("__g_enrollment_enrollment_failed__"));
                }
            }
            // Reached only when one of the two paths succeeded.
            Server.NotifyServerRessourcesChange();
        }

        public DirectoryInterface.Entities.User GetAdministrator()
        {
            DirectoryInterface.Entities.User administrator = null;
            try
            {
                string[] splitedCurSqlLogin = Core.Instance.CurrentSqlLogin.Split('\\');

                if (splitedCurSqlLogin.Length == 2)
                {
                    administrator = _directoryUserDao.SearchAdministrator(splitedCurSqlLogin[0], splitedCurSqlLogin[1]);
                }
                else
                {
                    administrator = _directoryUserDao.SearchAdministrator(string.Empty, splitedCurSqlLogin[0]);
                }
            }
            catch (DirectoryException exception)
            {
                Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", exception.Message), eMessageSeverity.SilentError);
            }
            return administrator;
        }

        private Tuple<string, string> GetDomainAndUsername(string joinedDomainAndUsername)
        {
            var splitedString = joinedDomainAndUsername.Split('\\');
            if (splitedString.Length == 2)
            {
                return Tuple.Create(splitedString[0], splitedString[1]);
            }
            return null;
        }

        private List<DeviceEnrollmentEntity> ProcessAutoEnrollmentLogs(IEnumerable<DeviceEnrollementLog> logs)
        {
            return logs
                   .Where(r => string.Compare(r.Action, "auto_enroll", ignoreCase: true) == 0 &&   // Filter only "auto_enroll" (=enrollment when an enrolled device is connected)
                               r.VendorId != null && r.ProductId != null && !string.IsNullOrEmpty(r.SerialId))    // Filter logs with missing device identifier
                   .Select(r =>
                   {
                       Tuple<string, string> splittedOwnerName = GetDomainAndUsername(r.OwnerName);
                       // One directory lookup runs per log inside the projection; a
                       // DirectoryException here is not caught and ends the whole batch through
                       // the handler in UpdateAutoEnrolledDevices.
                       var owner = splittedOwnerName != null ? _directoryUserDao.SearchAdministrator(splittedOwnerName.Item1, splittedOwnerName.Item2) : null;
                       var ownerName = owner?.Display ?? r.OwnerName;
                       var ownerId = owner?.Id ?? "";
                       return new DeviceEnrollmentEntity
                       {
                           AdministratorDisplayName = ownerName,   // In case of auto enrollment, the owner is stored in the log, not the administrator.
                           AdministratorId = ownerId,
                           Comment = "",
                           Date = r.UtcTimestamp,
                           KeyId = string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2}", r.VendorId, r.ProductId, r.SerialId),
                           OwnerDisplayName = ownerName,
                           OwnerId = ownerId,
                           State = DeviceEnrollmentStates.Enrolled
                       };
                   }).ToList();
        }

        /// <summary>
        /// Turns manual enroll logs into Enrolled copies of the matching current pre-enrollments,
        /// keeping owner, administrator, comment and KeyId but taking the log's timestamp.
        /// Pre-enrolled rows whose KeyId doesn't parse into an identifier are left out of the map.
        /// </summary>
        private List<DeviceEnrollmentEntity> ProcessEnrollmentLogs(IEnumerable<DeviceEnrollementLog> logs)
        {
            var currentPreEnrolledDevices = _deviceEnrollmentDao.GetCurrentPreEnrolledDevices();
            // Map enrollment by device identifier
            var mapDeviceById = currentPreEnrolledDevices
                .Where(x => DeviceIdentifier.FromFullIdentifier(x.KeyId) != null)
                .ToDictionary(
                x => DeviceIdentifier.FromFullIdentifier(x.KeyId),
                x => x);

            // The lookup key is built from the log's vendor and product cast to UInt32 plus its
            // serial, so matching depends on how DeviceIdentifier compares as a dictionary key.
            // Logs with no matching pre-enrollment produce nothing.
            return logs
                   .Where(l => string.Compare(l.Action, "enroll", ignoreCase: true) == 0 &&     // Filter only "enroll" (=enrollment when a manual enroll is in order for a pre-enrolled device)
                               l.VendorId != null && l.ProductId != null && !string.IsNullOrEmpty(l.SerialId))      // Filter logs with missing device identifier
                   .Select(l => new { enrollment = mapDeviceById.GetValueOrDefault(new DeviceIdentifier { VendorId = (UInt32)l.VendorId.Value, ProductId = (UInt32)l.ProductId.Value, SerialId = l.SerialId }), log = l })
                   .Where(x => x.enrollment != null)  // Filter enrollment logs which have no corresponding element in the table
                   .Select(x => new DeviceEnrollmentEntity
                   {
                       AdministratorDisplayName = x.enrollment.AdministratorDisplayName,
                       AdministratorId = x.enrollment.AdministratorId,
                       Comment = x.enrollment.Comment,
                       Date = x.log.UtcTimestamp,
                       KeyId = x.enrollment.KeyId,
                       OwnerDisplayName = x.enrollment.OwnerDisplayName,
                       OwnerId = x.enrollment.OwnerId,
                       State = DeviceEnrollmentStates.Enrolled
                   }).ToList();
        }

        /// <summary>
        /// The ref id advances to the highest log id read only when there was nothing to write or
        /// every write returned true; on any failure it keeps its old value, so the next run asks
        /// again from that id. Example: start at 100, read logs 101 to 105, one write fails, and
        /// the id stays 100.
        /// </summary>
        private bool ProcessingThread(ref Int64 maxLogIdProcessed)
        {
            var enrollmentLogsResult = _deviceEnrollmentDao.GetEnrollementLogs(maxLogIdProcessed);
            if (enrollmentLogsResult.Failure)
            {
                return false;    // Processing failed
            }
            // An empty batch keeps the current id instead of calling Max, which throws on an empty
            // sequence.
            var newMaxLogId = enrollmentLogsResult.Value.Any() ? enrollmentLogsResult.Value.Max(r => r.Id) : maxLogIdProcessed;

            // Auto enrollment logs (=Auto enrollment of device in recording mode)
            List<DeviceEnrollmentEntity> autoEnrollments = ProcessAutoEnrollmentLogs(enrollmentLogsResult.Value);

            // Enrollment logs (=Enrollment of device in pre-enrolled mode)
            List<DeviceEnrollmentEntity> enrollments = ProcessEnrollmentLogs(enrollmentLogsResult.Value);

            // Go through devices and update them in DB
            var devicesToUpdate = autoEnrollments.Concat(enrollments).ToList();
            if (!devicesToUpdate.Any())   // Nothing to update
            {
                // Logs that yield no device are still marked as processed, so they are not fetched
                // again.
                maxLogIdProcessed = newMaxLogId;  // => still mark logs as processed (they might be useless logs, so should be marked as processed for next time)
                return true;    // Processing went fine
            }

            // Actual update
            var deviceEnrollSuccess = devicesToUpdate
                                   .Select(d => { try { return _deviceEnrollmentDao.Enroll(d); } catch { Logger.OutputRelease("DeviceEnrollmentSrv.ProcessingThread: _deviceEnrollmentDao.Enroll failed, d == {0}", d); return false; } })
                                   .ToList();
            // Every device has already been written by this point, because ToList runs all Enroll
            // calls even after one fails; exceptions were logged and counted as false.
            if (deviceEnrollSuccess.All(x => x))  // All enrollments succeeded?
            {
                maxLogIdProcessed = newMaxLogId;
                return true;    // Processing went fine
            }

            return false;   // Processing failed
        }

        /// <summary>
        /// Runs one batch under a database-held lock. AutoEnrollmentBatchStart reports whether the
        /// call worked, whether this caller may run, a ticket and the last processed log id; the
        /// ticket is renewed every minute while the work runs, and AutoEnrollmentBatchFinished
        /// stores the id that results.
        /// </summary>
        public AutoEnrollmentUpdateResult UpdateAutoEnrolledDevices()
        {
            Int64 maxLogIdProcessed;
            Guid ticket;
            var lockSuccess = _deviceEnrollmentDao.AutoEnrollmentBatchStart(out ticket, out var canRun, out maxLogIdProcessed);
            if (!lockSuccess)
            {
                Logger.OutputRelease("DeviceEnrollmentSrv.UpdateAutoEnrolledDevices: _deviceEnrollmentDao.AutoEnrollmentBatchStart failed");
                return AutoEnrollmentUpdateResult.Failure;
            }
            // Both early returns sit before the try, so AutoEnrollmentBatchFinished is not called
            // when the lock call failed or another run holds the batch.
            if (!canRun)
            {
                return AutoEnrollmentUpdateResult.AlreadyRunning;
            }

            try
            {
                bool processingSucceeded = false;
                // The lambda captures maxLogIdProcessed, so the ref update inside ProcessingThread
                // lands in this local, which the finally block passes on. processingSucceeded is
                // read only after Wait has returned true.
                var task = new Task(() => { processingSucceeded = ProcessingThread(ref maxLogIdProcessed); });
                task.Start();

                // Wait for processing while maintaining ticket alive
                while (!task.Wait(TimeSpan.FromMinutes(1)))
                {
                    // Wait returns false after each minute without completion, so the ticket is
                    // renewed until the task ends; if the task threw, Wait throws an
                    // AggregateException, which the catch below handles.
                    _deviceEnrollmentDao.AutoEnrollmentBatchAlive(ticket);
                }
                return processingSucceeded ? AutoEnrollmentUpdateResult.Success : AutoEnrollmentUpdateResult.Failure;
            }
            catch (Exception e)
            {
                // Walks the inner-exception chain so that the message of the real cause, wrapped
                // in the AggregateException from Wait, is logged too.
                for (Exception l = e; l != null; l = l.InnerException)
                {
                    Logger.OutputRelease("UpdateAutoEnrolledDevices: {0}", l.Message);
                }
                return AutoEnrollmentUpdateResult.Failure;
            }
            finally
            {
                // Runs on success, failure and exception alike; after a failure maxLogIdProcessed
                // still holds the starting id, so no new logs are marked processed.
                _deviceEnrollmentDao.AutoEnrollmentBatchFinished(ticket, maxLogIdProcessed);
            }
        }

        /// <summary>
        /// Parses the CSV, drops keys that are currently Enrolled, resolves each owner in the
        /// directory and returns PreEnrolled entities; nothing is written to the database. Problems
        /// go to messageCallback with the source line number. Progress covers 0 to 5% for reading,
        /// 5 to 10% for the state check and 10% onward for the user lookups.
        /// </summary>
        public IList<DeviceEnrollmentEntity> ReadPreEnrollmentFile(FileInfo file, Action<ImportMessage> messageCallback, IProgress<Tuple<double, string>> progress, System.Threading.CancellationToken cancelToken)
        {
            progress?.Report(Tuple.Create(0.0, Messages.GetString("__massPreEnroll_progress_readingFile")));
            // Read file
            var csvData = PreEnrollmentCsvFileReader.ReadPreEnrollmentFile(file, messageCallback).ToList();
            progress?.Report(Tuple.Create(0.05, Messages.GetString("__massPreEnroll_progress_readingFile")));

            // Detect any line already enrolled
            var notAlreadyEnrolledDevices = csvData.Where((d, i) =>
            {
                progress?.Report(Tuple.Create(0.05 + (double)i / (double)csvData.Count * 0.05, Messages.GetString("__massPreEnroll_progress_readingFile")));
                // After cancellation, every remaining line fails this filter and the user step
                // below returns null, so a cancelled read returns a shorter list instead of
                // throwing.
                if (cancelToken.IsCancellationRequested)
                {
                    return false;
                }
                var keyEnrollementState = _deviceEnrollmentDao.GetKeyCurrentEnrollementState(d.Identifier.FullIdentifier);
                var isAlreadyEnrolled = (keyEnrollementState == DeviceEnrollmentStates.Enrolled);
                if (isAlreadyEnrolled)
                {
                    messageCallback(new ImportMessage(ImportMessage.EType.Warning, Messages.GetString("__massPreEnroll_warning_keyIsAlreadyEnrolled"), d.SourceLineNumber));
                }

                return !isAlreadyEnrolled;
            }).ToList();


            progress?.Report(Tuple.Create(0.10, string.Format(Messages.GetString("__massPreEnroll_progress_checkingUserNames"), 0, notAlreadyEnrolledDevices.Count)));
            // Get user info
            var enrollments = notAlreadyEnrolledDevices.Select((d, i) =>
            {
                progress?.Report(Tuple.Create(0.10 + (double)i / (double)csvData.Count * 0.9, string.Format(Messages.GetString("__massPreEnroll_progress_checkingUserNames"), i, notAlreadyEnrolledDevices.Count)));
                if (cancelToken.IsCancellationRequested)
                {
                    return null;
                }
                // A directory exception here is not caught and leaves the method.
                var userEntity = _directoryUserDao.SearchAdministrator(d.DomainName, d.UserName);
                if (userEntity == null)   // User mentionned in line not found in directory
                {
                    messageCallback(new ImportMessage(ImportMessage.EType.Warning, string.Format(Messages.GetString("__massPreEnroll_error_userNotFound"), d.DomainName, d.UserName), d.SourceLineNumber));
                    return null;
                }

                // The state is read again here; a Revoked key is still pre-enrolled, with only an
                // informational message.
                var keyEnrollActualCurrentState = _deviceEnrollmentDao.GetKeyCurrentEnrollementState(d.Identifier.FullIdentifier);
                if (keyEnrollActualCurrentState == DeviceEnrollmentStates.Revoked)
                {
                    messageCallback(new ImportMessage(ImportMessage.EType.Information, Messages.GetString("__massPreEnroll_warning_keyWasRevoked"), d.SourceLineNumber));
                }

                // The administrator fields stay unset, and an empty comment is stored as null.
                var deviceEnrollment = new DeviceEnrollmentEntity
                {
                    Date = DateTime.UtcNow,
                    KeyId = d.Identifier.FullIdentifier,
                    OwnerDisplayName = userEntity.Display,
                    OwnerId = userEntity.Id,
                    State = DeviceEnrollmentStates.PreEnrolled,
                    Comment = !string.IsNullOrEmpty(d.Comment) ? d.Comment : null
                };

                return deviceEnrollment;
            }).Where(x => x != null).ToList();

            progress?.Report(Tuple.Create(1.0, Messages.GetString("__massPreEnroll_progress_readingFile")));
            return enrollments;
        }

        /// <summary>
        /// Writes all entities in one transaction: it commits only if every write returns true, and
        /// rolls back on cancellation, a false result or an exception. Progress reports the running
        /// count, so the value is 3 after the third write. Each State is set to PreEnrolled before
        /// its write and stays set even if the transaction rolls back.
        /// </summary>
        public bool PreEnroll(IList<DeviceEnrollmentEntity> enrollments, IProgress<int> progress, System.Threading.CancellationToken cancelToken)
        {
            progress?.Report(0);
            int enrollmentDone = 0;
            using (var transaction = _deviceEnrollmentDao.BeginTransaction())
            {
                try
                {
                    bool success = true;
                    foreach (var d in enrollments)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            success = false;
                            break;
                        }

                        d.State = DeviceEnrollmentStates.PreEnrolled;
                        if (!_deviceEnrollmentDao.PreEnroll(d, transaction))
                        {
                            success = false;
                            break;
                        }

                        enrollmentDone++;
                        progress?.Report(enrollmentDone);
                    }

                    if (success)
                    {
                        transaction.Commit();
                    }
                    else
                    {
                        transaction.Rollback();
                    }
                    return success;
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes UTF-8 text with a header and one "vendor;product;serial;owner" row per current
        /// pre-enrollment, such as 1234;5678;ABC;Owner Name, and skips rows whose KeyId doesn't
        /// parse. The owner name is written unquoted. leaveOpen keeps the caller's stream open
        /// after disposal, which also flushes the writer.
        /// </summary>
        public void GeneratePreEnrollmentAgentFile(Stream outputStream)
        {
            var preEnrollments = _deviceEnrollmentDao.GetCurrentPreEnrolledDevices();
            using (var streamWriter = new StreamWriter(outputStream, Encoding.UTF8, bufferSize: 4096, leaveOpen: true))
            {
                streamWriter.WriteLine("VendorId;ProductId;SerialId;OwnerName");
                foreach (var preEnrollment in preEnrollments)
                {
                    var deviceIdentifer = DeviceIdentifier.FromFullIdentifier(preEnrollment.KeyId);
                    if (deviceIdentifer != null)
                    {
                        streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3}", deviceIdentifer.VendorId, deviceIdentifer.ProductId, deviceIdentifer.SerialId, preEnrollment.OwnerDisplayName));
                    }
                }
            }
        }

        /// <summary>
        /// Same layout without the owner column, for the currently revoked devices.
        /// </summary>
        public void GenerateRevokedAgentFile(Stream outputStream)
        {
            var revokeds = _deviceEnrollmentDao.GetCurrentRevokedDevices();
            using (var streamWriter = new StreamWriter(outputStream, Encoding.UTF8, bufferSize: 4096, leaveOpen: true))
            {
                streamWriter.WriteLine("VendorId;ProductId;SerialId");
                foreach (var preEnrollment in revokeds)
                {
                    var deviceIdentifer = DeviceIdentifier.FromFullIdentifier(preEnrollment.KeyId);
                    if (deviceIdentifer != null)
                    {
                        streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", deviceIdentifer.VendorId, deviceIdentifer.ProductId, deviceIdentifer.SerialId));
                    }
                }
            }
        }
    }
}
