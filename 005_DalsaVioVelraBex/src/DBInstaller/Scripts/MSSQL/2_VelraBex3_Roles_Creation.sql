USE velrabex3
GO
CREATE ROLE sk_console
GO
