create table if not exists tblKids (
  ID integer not null, SchoolIdentifier text not null,
  FirstName text, LastName text, PreferredName text,
  ParentUserKey text, ParentPassword text, ParentPIN text, ADPassword text, GuardianKey text,
  HasData integer not null default 0,
  primary key (ID, SchoolIdentifier));

create table if not exists tblGuardian (
  ID text primary key, FirstName text, LastName text);
