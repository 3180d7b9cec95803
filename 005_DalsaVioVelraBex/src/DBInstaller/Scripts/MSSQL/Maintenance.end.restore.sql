-- Relinks each of those users to the login of the same name on this server.
USE velrabex3
GO
DECLARE @name sysname, @sql nvarchar(max)
DECLARE users CURSOR LOCAL FOR
	SELECT name FROM velrabex_maintenance.dbo.users WHERE name IN (SELECT name FROM sys.server_principals)
OPEN users
FETCH NEXT FROM users INTO @name
WHILE @@FETCH_STATUS = 0
BEGIN
	SET @sql = N'ALTER USER ' + QUOTENAME(@name) + N' WITH LOGIN = ' + QUOTENAME(@name)
	EXEC (@sql)
	FETCH NEXT FROM users INTO @name
END
CLOSE users
DEALLOCATE users
GO
ALTER DATABASE velrabex3 SET MULTI_USER
GO
USE master
GO
DROP DATABASE velrabex_maintenance
GO
