-- 示例数据（本站区域 RegionId=1）
insert into department (id, Name, depth, flag, RegionId) values
(1, '区政府办公室', 1, 0, 1), (2, '区财政局', 1, 0, 1), (3, '办公室秘书科', 2, 0, 1), (4, '原区粮食局', 1, 1, 1), (5, '外区教育局', 1, 0, 2);

insert into Channel (id, name, fatherId) values
(1, '政府信息公开', 0), (2, '规划计划', 1), (3, '年度计划', 2), (4, '工作总结', 3), (5, '财政信息', 1);

-- 区政府办公室 2024 年的 18 篇年度计划
with n (i) as (select 1 union all select i + 1 from n where i < 18)
insert into document (id, title, template, times, pubtime, statusid, RegionId, deptId, chanId, chanName, keywords, Field6, ServerObject)
select i, replace('2024年第N号计划', 'N', cast(i as varchar(2))), 'template01', replace('2024-03-DD', 'DD', cast(i + 10 as varchar(2))),
    replace('2024-03-DD', 'DD', cast(i + 10 as varchar(2))), 9, 1, 1, 3, '年度计划', '计划', replace('JH-N', 'N', cast(i as varchar(2))), '企业' from n;

insert into document (id, title, template, times, pubtime, statusid, RegionId, deptId, chanId, chanName, keywords, Field6, ServerObject) values
(20, '区政府办公室二〇二三年工作总结', 'template01', '2023-11-01', '2023-11-01', 9, 1, 1, 4, '工作总结', '总结', 'ZJ-2023-00', '公民'),
(21, '关于公布二〇二三年度区级部门预算执行情况和其他财政收支情况审计结果的公告', 'template01', '1900-01-01', '2023-05-06', 9, 1, 2, 4, '工作总结', '预算审计', 'YS-2023-01', '公民'),
(22, '财政资金使用情况', 'Template05', '2023-07-08', '2023-07-09', 9, 1, 2, 5, '财政信息', '财政', 'CZ-2023-02', '企业'),
(23, '区财政局二〇二三年工作总结', 'template03', '2023-12-20', '2023-12-21', 9, 1, 2, 4, '工作总结', '总结', 'ZJ-2023-03', '公民'),
(24, '尚未发布的预算草案', 'template01', '2023-08-01', '2023-08-01', 1, 1, 2, 5, '财政信息', '草案', 'CA-2023-04', '公民'),
(25, '外区教育局预算公开', 'template01', '2023-09-01', '2023-09-01', 9, 2, 5, 5, '财政信息', '预算', 'WQ-2023-05', '公民');

insert into Template01 (id, field5) values (1, '区政办发〔2024〕1号'), (21, '区审发〔2023〕8号');
