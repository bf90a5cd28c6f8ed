create table if not exists tblHomework (
  ID text primary key, IsDeleted integer, Task text, FullDescription text, Resources text,
  Due text, Started text, Completed text, ApprovedOn text, ApprovedBy text,
  CreatorID integer, CreatedOn text, ClassID integer, Opened text, InSync integer);

create table if not exists tblJournal (
  ID text primary key, ForDate text, Entry text, CreatedOn text, InSync integer);

create table if not exists tblInfoGroup (
  ID integer primary key, GroupName text, Sequence integer, IsTopGroup integer);

create table if not exists tblInfoList (
  ID integer primary key, ContentType integer, Caption text, URL text, Sequence integer, GroupID integer);
