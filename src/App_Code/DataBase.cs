/*
 * Runs a SQL string on the connection string named Connection and returns the filled table through
 * the ref parameter.
 */
using System;
using System.Configuration;
using System.Data;

/// <summary>
/// 数据库访问：在 Connection 连接字符串上执行查询
/// </summary>
public class DataBase
{
    public void GetTable(string sql, ref DataTable dt)
    {
        dt = new TalviNo.Database().SqlExecuteDataTable(ConfigurationManager.ConnectionStrings["Connection"].ConnectionString, sql);
    }
}
