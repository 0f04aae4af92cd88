-- OAuth2 tokens of the program's mail accounts (Util.Email): one row per account, written at sign-in and
-- refresh, all deleted by "Restablecer logins de emails".
create table email_token (
    usuario varchar(100) not null primary key,
    access_token varchar(2048) not null,
    refresh_token varchar(512) null,
    expira datetime not null
);
