-- InfoSendSystem 数据库：本站读取的表与函数（只列出页面用到的列）
create table department
(
    id int primary key,
    Name nvarchar(100),
    depth int,
    flag int,
    RegionId int
);

create table Channel
(
    id int primary key,
    name nvarchar(100),
    fatherId int
);

create table document
(
    id int primary key,
    title nvarchar(500),
    template nvarchar(50),
    times datetime,
    pubtime datetime,
    statusid int,
    RegionId int,
    deptId int,
    chanId int,
    chanName nvarchar(100),
    keywords nvarchar(200),
    Field6 nvarchar(100),
    ServerObject nvarchar(100)
);

create table Template01
(
    id int primary key,
    field5 nvarchar(100)
);
GO

-- 栏目全称：上级栏目名在前，以 > 相连
create function dbo.getFullChannelname(@id int) returns nvarchar(1000)
as
begin
    declare @name nvarchar(1000), @father int
    select @name = name, @father = fatherId from Channel where id = @id
    while exists (select * from Channel where id = @father)
        select @name = name + '>' + @name, @father = fatherId from Channel where id = @father
    return @name
end
GO
