USE velrabex3
GO
GRANT EXECUTE ON dbo.sk_environment_list TO sk_console
GO
GRANT EXECUTE ON dbo.sk_is_user_main_admin TO sk_console
GO
GRANT EXECUTE ON dbo.sk_version_get TO sk_console
GO
