USE velrabex
GO
CREATE TABLE dbo.log_network (id bigint IDENTITY PRIMARY KEY, ltimestamp int NOT NULL, host nvarchar(255) NULL, message nvarchar(max) NULL)
CREATE TABLE dbo.log_software (id bigint IDENTITY PRIMARY KEY, ltimestamp int NOT NULL, host nvarchar(255) NULL, message nvarchar(max) NULL)
CREATE TABLE dbo.log_system (id bigint IDENTITY PRIMARY KEY, ltimestamp int NOT NULL, host nvarchar(255) NULL, message nvarchar(max) NULL)
CREATE TABLE dbo.log_device (id bigint IDENTITY PRIMARY KEY, ltimestamp int NOT NULL, host nvarchar(255) NULL, message nvarchar(max) NULL)
CREATE TABLE dbo.log_agent (id bigint IDENTITY PRIMARY KEY, ltimestamp int NOT NULL, host nvarchar(255) NULL, message nvarchar(max) NULL)
GO
CREATE PROCEDURE dbo.sk_version_get @version nvarchar(8) OUTPUT AS BEGIN SET @version = '7.2' END
GO
CREATE PROCEDURE dbo.sk_version_proc @version nvarchar(8) OUTPUT AS BEGIN SET @version = '7.2' END
GO
-- Creates the login the agents' log service writes with.
CREATE PROCEDURE dbo.sk_install @password nvarchar(128)
AS
BEGIN
	DECLARE @sql nvarchar(max)
	IF NOT EXISTS (SELECT * FROM sys.server_principals WHERE name = N'sr-pilot')
	BEGIN
		SET @sql = N'CREATE LOGIN [sr-pilot] WITH PASSWORD = ' + QUOTENAME(@password, N'''') + N', CHECK_POLICY = OFF'
		EXEC (@sql)
	END
	IF NOT EXISTS (SELECT * FROM sys.database_principals WHERE name = N'sr-pilot')
		CREATE USER [sr-pilot] FOR LOGIN [sr-pilot]
END
GO
