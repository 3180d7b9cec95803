USE velrabex3
GO
IF OBJECT_ID(N'dbo.sk_version_get') IS NOT NULL
	DROP PROCEDURE dbo.sk_version_get
GO
CREATE PROCEDURE dbo.sk_version_get @version nvarchar(8) OUTPUT AS BEGIN SET @version = '7.2' END
GO
IF OBJECT_ID(N'dbo.sk_version_proc') IS NOT NULL
	DROP PROCEDURE dbo.sk_version_proc
GO
CREATE PROCEDURE dbo.sk_version_proc @version nvarchar(8) OUTPUT AS BEGIN SET @version = '7.2' END
GO
IF OBJECT_ID(N'dbo.sk_install') IS NOT NULL
	DROP PROCEDURE dbo.sk_install
GO
-- Creates the console main administrator: a SQL login, its user in the console role, and its row,
-- under the sk- prefixed name the console logs in with.
CREATE PROCEDURE dbo.sk_install @username sysname, @password nvarchar(128)
AS
BEGIN
	DECLARE @sql nvarchar(max)
	SET @username = N'sk-' + @username
	IF NOT EXISTS (SELECT * FROM sys.server_principals WHERE name = @username)
	BEGIN
		SET @sql = N'CREATE LOGIN ' + QUOTENAME(@username) + N' WITH PASSWORD = ' + QUOTENAME(@password, N'''') + N', CHECK_POLICY = OFF'
		EXEC (@sql)
	END
	IF NOT EXISTS (SELECT * FROM sys.database_principals WHERE name = @username)
	BEGIN
		SET @sql = N'CREATE USER ' + QUOTENAME(@username) + N' FOR LOGIN ' + QUOTENAME(@username)
		EXEC (@sql)
	END
	EXEC sp_addrolemember N'sk_console', @username
	DELETE FROM dbo.db_user WHERE mainadmin = 1 OR name = @username
	INSERT INTO dbo.db_user (name, mainadmin) VALUES (@username, 1)
END
GO
IF OBJECT_ID(N'dbo.sk_is_user_main_admin') IS NOT NULL
	DROP PROCEDURE dbo.sk_is_user_main_admin
GO
CREATE PROCEDURE dbo.sk_is_user_main_admin @userName sysname, @result bit OUTPUT
AS
BEGIN
	SET @result = CASE WHEN EXISTS (SELECT * FROM dbo.db_user WHERE name = @userName AND mainadmin = 1) THEN 1 ELSE 0 END
END
GO
IF OBJECT_ID(N'dbo.sk_environment_list') IS NOT NULL
	DROP PROCEDURE dbo.sk_environment_list
GO
CREATE PROCEDURE dbo.sk_environment_list
AS
	SELECT guid, name FROM dbo.db_environment ORDER BY name
GO
