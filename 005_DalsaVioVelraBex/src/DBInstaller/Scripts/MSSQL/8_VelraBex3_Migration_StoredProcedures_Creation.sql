USE velrabex3
GO
-- Procedures of the policy migration (003 DatabaseMigration, 005 PolicyMigration) and of the
-- main database update (ThreadWithCallbackBackup); each is dropped first, as the update runs
-- this script again.
IF OBJECT_ID(N'dbo.sk_legacy_environment_list') IS NOT NULL
	DROP PROCEDURE dbo.sk_legacy_environment_list
GO
CREATE PROCEDURE dbo.sk_legacy_environment_list
AS
	SELECT guid, name FROM dbo.db_environment ORDER BY name
GO
IF OBJECT_ID(N'dbo.sk_get_previous_version') IS NOT NULL
	DROP PROCEDURE dbo.sk_get_previous_version
GO
-- Empty when no migration ran yet.
CREATE PROCEDURE dbo.sk_get_previous_version @version nvarchar(16) OUTPUT
AS
BEGIN
	SET @version = ISNULL((SELECT TOP 1 version FROM dbo.db_migration), N'')
END
GO
IF OBJECT_ID(N'dbo.sk_update_migration_version') IS NOT NULL
	DROP PROCEDURE dbo.sk_update_migration_version
GO
CREATE PROCEDURE dbo.sk_update_migration_version @version nvarchar(16)
AS
BEGIN
	DELETE FROM dbo.db_migration
	INSERT INTO dbo.db_migration (version) VALUES (@version)
END
GO
IF OBJECT_ID(N'dbo.sk_migrate_statement') IS NOT NULL
	DROP PROCEDURE dbo.sk_migrate_statement
GO
-- Copies the policies of a statement type (A action, C agent configuration, B script,
-- PS security policy, T test) from one environment to another.
CREATE PROCEDURE dbo.sk_migrate_statement @srcEnvironmentGuid uniqueidentifier, @destEnvironmentGuid uniqueidentifier, @statementType nvarchar(8)
AS
BEGIN
	INSERT INTO dbo.db_gpo (guid, environmentGuid, gpoType, name, gpoAttributes, md5, data)
	SELECT NEWID(), @destEnvironmentGuid, gpoType, name, gpoAttributes, md5, data FROM dbo.db_gpo
	WHERE environmentGuid = @srcEnvironmentGuid
		AND gpoType = CASE @statementType WHEN N'A' THEN 9 WHEN N'C' THEN 2 WHEN N'B' THEN 5 WHEN N'PS' THEN 7 WHEN N'T' THEN 8 END
END
GO
IF OBJECT_ID(N'dbo.sk_migrate_cipher') IS NOT NULL
	DROP PROCEDURE dbo.sk_migrate_cipher
GO
CREATE PROCEDURE dbo.sk_migrate_cipher @srcEnvironmentGuid uniqueidentifier, @destEnvironmentGuid uniqueidentifier
AS
BEGIN
	INSERT INTO dbo.db_gpo (guid, environmentGuid, gpoType, name, gpoAttributes, md5, data)
	SELECT NEWID(), @destEnvironmentGuid, gpoType, name, gpoAttributes, md5, data FROM dbo.db_gpo
	WHERE environmentGuid = @srcEnvironmentGuid AND gpoType = 4
END
GO
IF OBJECT_ID(N'dbo.sk_migrate_master') IS NOT NULL
	DROP PROCEDURE dbo.sk_migrate_master
GO
-- Copies the server configurations.
CREATE PROCEDURE dbo.sk_migrate_master @srcEnvironmentGuid uniqueidentifier, @destEnvironmentGuid uniqueidentifier
AS
BEGIN
	INSERT INTO dbo.db_gpo (guid, environmentGuid, gpoType, name, gpoAttributes, md5, data)
	SELECT NEWID(), @destEnvironmentGuid, gpoType, name, gpoAttributes, md5, data FROM dbo.db_gpo
	WHERE environmentGuid = @srcEnvironmentGuid AND gpoType = 1
END
GO
IF OBJECT_ID(N'dbo.sk_migration_flag_gpo') IS NOT NULL
	DROP PROCEDURE dbo.sk_migration_flag_gpo
GO
CREATE PROCEDURE dbo.sk_migration_flag_gpo @environmentGuid uniqueidentifier, @type int, @gpoAttribute int
AS
BEGIN
	UPDATE dbo.db_gpo SET gpoAttributes = gpoAttributes | @gpoAttribute
	WHERE environmentGuid = @environmentGuid AND gpoType = @type
END
GO
IF OBJECT_ID(N'dbo.sk_migration_list_by_type') IS NOT NULL
	DROP PROCEDURE dbo.sk_migration_list_by_type
GO
-- The policies of a type that carry the attribute.
CREATE PROCEDURE dbo.sk_migration_list_by_type @environmentGuid uniqueidentifier, @type int, @gpoAttribute int
AS
	SELECT guid, name, data FROM dbo.db_gpo
	WHERE environmentGuid = @environmentGuid AND gpoType = @type AND gpoAttributes & @gpoAttribute <> 0
GO
IF OBJECT_ID(N'dbo.sk_migration_update_gpo_data') IS NOT NULL
	DROP PROCEDURE dbo.sk_migration_update_gpo_data
GO
CREATE PROCEDURE dbo.sk_migration_update_gpo_data @gpoGuid uniqueidentifier, @gpoMd5 binary(16), @gpoData varbinary(max), @envGuid uniqueidentifier
AS
BEGIN
	UPDATE dbo.db_gpo SET md5 = @gpoMd5, data = @gpoData
	WHERE guid = @gpoGuid AND environmentGuid = @envGuid
END
GO
IF OBJECT_ID(N'dbo.sk_migration_delete_gpo') IS NOT NULL
	DROP PROCEDURE dbo.sk_migration_delete_gpo
GO
CREATE PROCEDURE dbo.sk_migration_delete_gpo @gpoGuid uniqueidentifier
AS
BEGIN
	DELETE FROM dbo.db_gpo WHERE guid = @gpoGuid
END
GO
IF OBJECT_ID(N'dbo.sk_migrate_users') IS NOT NULL
	DROP PROCEDURE dbo.sk_migrate_users
GO
-- Gives every console login (sk- prefixed, as sk_install names them) its user in the console
-- role and its row.
CREATE PROCEDURE dbo.sk_migrate_users
AS
BEGIN
	DECLARE @name sysname, @sql nvarchar(max)
	SELECT @name = MIN(name) FROM sys.server_principals WHERE name LIKE N'sk-%' AND name NOT IN (SELECT name FROM dbo.db_user)
	WHILE @name IS NOT NULL
	BEGIN
		IF NOT EXISTS (SELECT * FROM sys.database_principals WHERE name = @name)
		BEGIN
			SET @sql = N'CREATE USER ' + QUOTENAME(@name) + N' FOR LOGIN ' + QUOTENAME(@name)
			EXEC (@sql)
		END
		EXEC sp_addrolemember N'sk_console', @name
		INSERT INTO dbo.db_user (name) VALUES (@name)
		SELECT @name = MIN(name) FROM sys.server_principals WHERE name LIKE N'sk-%' AND name NOT IN (SELECT name FROM dbo.db_user)
	END
END
GO
IF OBJECT_ID(N'dbo.sk_migrate_enrolment_organization_guid') IS NOT NULL
	DROP PROCEDURE dbo.sk_migrate_enrolment_organization_guid
GO
-- Gives the environments without an enrolment organization the one given.
CREATE PROCEDURE dbo.sk_migrate_enrolment_organization_guid @EnvironmentGuid uniqueidentifier
AS
BEGIN
	UPDATE dbo.db_environment SET enrollmentOrganizationGuid = @EnvironmentGuid WHERE enrollmentOrganizationGuid IS NULL
END
GO
IF OBJECT_ID(N'dbo.sk_migrate_enrolled_devices') IS NOT NULL
	DROP PROCEDURE dbo.sk_migrate_enrolled_devices
GO
-- The tree holds no table of enrolled devices (neither the legacy database's nor the console's),
-- so there is nothing to move yet.
CREATE PROCEDURE dbo.sk_migrate_enrolled_devices
AS
	RETURN 0
GO
