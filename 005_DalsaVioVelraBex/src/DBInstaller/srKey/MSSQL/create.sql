USE master
GO
CREATE DATABASE srkey
GO
USE srkey
GO
CREATE TABLE dbo.root_key (root_key varbinary(max) NOT NULL, createdate datetime NOT NULL DEFAULT GETUTCDATE())
CREATE TABLE dbo.fde_user (guid binary(16) NOT NULL PRIMARY KEY, domain_name nvarchar(255) NULL, name nvarchar(255) NOT NULL, ku varbinary(max) NULL, backuppwd varbinary(max) NULL, createdate datetime NOT NULL DEFAULT GETUTCDATE(), revoked int NOT NULL DEFAULT 0, authentication int NOT NULL DEFAULT 0)
CREATE TABLE dbo.fde_host (guid binary(16) NOT NULL PRIMARY KEY, name nvarchar(255) NOT NULL, km varbinary(max) NULL)
CREATE TABLE dbo.nep_session (guid binary(16) NOT NULL PRIMARY KEY, backuppwd varbinary(max) NULL, [key] varbinary(max) NULL)
GO
CREATE PROCEDURE dbo.sk_version_get @version nvarchar(8) OUTPUT AS BEGIN SET @version = '0' END
GO
CREATE PROCEDURE dbo.sk_version_proc @version nvarchar(8) OUTPUT AS BEGIN SET @version = '0' END
GO
-- Creates the login the server reads and writes the keys with.
CREATE PROCEDURE dbo.sk_install @password nvarchar(128)
AS
BEGIN
	DECLARE @sql nvarchar(max)
	IF NOT EXISTS (SELECT * FROM sys.server_principals WHERE name = N'sr-key')
	BEGIN
		SET @sql = N'CREATE LOGIN [sr-key] WITH PASSWORD = ' + QUOTENAME(@password, N'''') + N', CHECK_POLICY = OFF'
		EXEC (@sql)
	END
	IF NOT EXISTS (SELECT * FROM sys.database_principals WHERE name = N'sr-key')
		CREATE USER [sr-key] FOR LOGIN [sr-key]
	EXEC sp_addrolemember N'db_datareader', N'sr-key'
	EXEC sp_addrolemember N'db_datawriter', N'sr-key'
END
GO
