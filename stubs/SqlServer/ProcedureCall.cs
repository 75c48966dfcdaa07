// Stand-in for SQL Server and the platform's databases: one call of a stored procedure.
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Sqlite;

namespace Game.Stubs.SqlServer
{
    /// <summary>
    /// 存储过程的一次调用：按名读取输入参数，在 SQLite 连接上以参数执行 SQL
    /// </summary>
    public class ProcedureCall
    {
        private readonly SqliteConnection _connection;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProcedureCall(SqliteConnection connection, SqliteParameterCollection parameters)
        {
            _connection = connection;
            foreach (SqliteParameter parameter in parameters)
            {
                if (parameter.Direction == ParameterDirection.Input)
                {
                    // Only Input parameters are copied here, so a procedure body cannot read the
                    // incoming value of an InputOutput parameter, which SQL Server passes in.
                    _values[parameter.ParameterName.TrimStart('@')] = parameter.Value ?? DBNull.Value;
                }
            }
        }

        public string ErrorDescribe { get; private set; } = string.Empty;
        public string ResultSql { get; private set; }

        /// <summary>
        /// 读取输入参数
        /// </summary>
        public long Long(string name)
        {
            return Convert.ToInt64(_values[name]);
        }

        /// <summary>
        /// 执行查询，返回第一行第一列；无行时为 null
        /// </summary>
        public object Scalar(string sql)
        {
            return Command(sql).ExecuteScalar();
        }

        /// <summary>
        /// 执行 SQL
        /// </summary>
        public void Execute(string sql)
        {
            Command(sql).ExecuteNonQuery();
        }

        /// <summary>
        /// 拒绝执行，返回错误号
        /// </summary>
        public int Fail(int returnValue, string errorDescribe)
        {
            ErrorDescribe = errorDescribe;
            return returnValue;
        }

        /// <summary>
        /// 执行成功，记下结果集的查询
        /// </summary>
        public int Done(string resultSql)
        {
            ResultSql = resultSql;
            return 0;
        }

        /// <summary>
        /// 创建带全部输入参数的命令
        /// </summary>
        public SqliteCommand Command(string sql)
        {
            SqliteCommand command = _connection.CreateCommand();
            command.CommandText = sql;
            foreach (KeyValuePair<string, object> value in _values)
            {
                command.Parameters.AddWithValue("@" + value.Key, value.Value);
            }
            return command;
        }
    }
}
