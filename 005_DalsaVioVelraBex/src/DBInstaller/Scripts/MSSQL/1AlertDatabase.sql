USE master
GO
CREATE DATABASE velrabex
GO
