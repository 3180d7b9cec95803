USE master
GO
IF DB_ID(N'velrabex_maintenance') IS NULL
	CREATE DATABASE velrabex_maintenance
GO
USE velrabex_maintenance
GO
IF OBJECT_ID(N'dbo.users') IS NULL
	CREATE TABLE dbo.users (name sysname NOT NULL PRIMARY KEY)
GO
