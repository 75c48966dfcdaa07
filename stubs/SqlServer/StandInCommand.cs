// Stand-in for SQL Server and the platform's databases: a command that rewrites T-SQL for SQLite
// and runs stored procedures as C# methods.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Game.Stubs.SqlServer
{
    /// <summary>
    /// 替身命令：文本命令先改写为 SQLite 语法，存储过程由 StandInProcedures 的同名方法执行
    /// </summary>
    public class StandInCommand : SqliteCommand
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        public override CommandType CommandType { get; set; } = CommandType.Text;

        /// <summary>
        /// 执行命令，返回受影响的行数
        /// </summary>
        public override int ExecuteNonQuery()
        {
            if (CommandType == CommandType.StoredProcedure)
            {
                RunProcedure(CommandBehavior.Default).Dispose();
                return -1;
            }
            CommandText = Rewrite(CommandText);
            return base.ExecuteNonQuery();
        }

        /// <summary>
        /// 执行命令，返回读取器
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            if (CommandType == CommandType.StoredProcedure)
            {
                return RunProcedure(behavior);
            }
            CommandText = Rewrite(CommandText);
            return base.ExecuteDbDataReader(behavior);
        }

        private static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\s*\bwith\s*\(\s*nolock\s*\)|\s*\(\s*nolock\s*\)", " ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\[dbo\]\.|\bdbo\.", string.Empty, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bDateDiff\(\s*day\s*,", "DateDiff('day',", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, "'([^']*)'", match =>
            {
                DateTime date;
                bool isDate = DateTime.TryParseExact(match.Groups[1].Value, "G", CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
                return isDate ? "'" + date.ToString(DateFormat) + "'" : match.Value;
            });
            Match top = Regex.Match(sql, @"\bselect\s+top\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                // Only the first SELECT TOP n is rewritten, and its LIMIT goes at the end of the
                // whole text. SQL Server instead applies TOP to each select it appears in.
                sql = sql.Remove(top.Index, top.Length).Insert(top.Index, "select ").TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
            }
            return sql;
        }

        private DbDataReader RunProcedure(CommandBehavior behavior)
        {
            MethodInfo procedure = typeof(StandInProcedures).GetMethod(CommandText.Trim(), BindingFlags.Public | BindingFlags.Static);
            if (procedure == null)
            {
                throw new InvalidOperationException("Could not find stored procedure '" + CommandText + "'.");
            }
            ProcedureCall call = new ProcedureCall(Connection, Parameters);
            int returnValue = (int)procedure.Invoke(null, new object[] { call });
            foreach (DbParameter parameter in Parameters)
            {
                if (parameter.Direction == ParameterDirection.ReturnValue)
                {
                    parameter.Value = returnValue;
                }
                else if (parameter.Direction != ParameterDirection.Input && parameter.ParameterName.TrimStart('@') == "strErrorDescribe")
                {
                    // Only an output parameter named strErrorDescribe is filled here, while SQL
                    // Server sets every output parameter the procedure assigns.
                    parameter.Value = call.ErrorDescribe;
                }
            }
            return call.Command(call.ResultSql ?? "SELECT NULL WHERE 0").ExecuteReader(behavior);
        }
    }

    /// <summary>
    /// 替身参数：保留任意方向（SQLite 的参数只接受输入）
    /// </summary>
    public class StandInParameter : SqliteParameter
    {
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    }
}
