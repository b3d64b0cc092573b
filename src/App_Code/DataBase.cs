using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// 数据库访问：在 Connection 连接字符串上执行查询
/// </summary>
public class DataBase
{
    public void GetTable(string sql, ref DataTable dt)
    {
        using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["Connection"].ConnectionString))
        {
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.Fill(dt);
        }
    }
}
