/*
 * Thin ADO.NET layer over whatever provider factory is registered under the SqlClient name. Every
 * public call goes through Execute. Execute opens a new connection, attaches the given parameters,
 * runs a callback on the command and disposes everything again, so no connection or transaction
 * lives between calls. Results come back as row counts, DataSets with one table per result set, or
 * entities built by Map, which copies each column into the public property of the same name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Reflection;

namespace Game.Kernel
{
    /// <summary>
    /// 数据库访问帮助类：每次调用打开并关闭自己的连接
    /// </summary>
    public class DbHelper
    {
        private readonly string _connectionString;
        private readonly DbProviderFactory _factory;

        /// <summary>
        /// 构造函数，使用以 System.Data.SqlClient 注册的提供程序工厂
        /// </summary>
        public DbHelper(string connectionString)
        {
            _connectionString = connectionString;
            // DbProviderFactories.GetFactory throws when nothing is registered under that name, so
            // registration must come before construction.
            _factory = DbProviderFactories.GetFactory("System.Data.SqlClient");
        }

        /// <summary>
        /// 创建输入参数
        /// </summary>
        public DbParameter MakeInParam(string paramName, object value)
        {
            DbParameter parameter = _factory.CreateParameter();
            parameter.ParameterName = paramName;
            // A null value becomes DBNull.Value, which ADO.NET providers use to send SQL NULL.
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        /// <summary>
        /// 创建输出参数
        /// </summary>
        public DbParameter MakeOutParam(string paramName, Type type, int size)
        {
            DbParameter parameter = _factory.CreateParameter();
            parameter.ParameterName = paramName;
            parameter.Direction = ParameterDirection.Output;
            // The DbType is chosen by the CLR type's short name. For example, typeof(int) has the
            // Name Int32, which parses to DbType.Int32. A type with no DbType member of that name
            // makes Enum.Parse throw.
            parameter.DbType = (DbType)Enum.Parse(typeof(DbType), type.Name);
            parameter.Size = size;
            return parameter;
        }

        /// <summary>
        /// 执行命令，返回受影响的行数
        /// </summary>
        public int ExecuteNonQuery(CommandType commandType, string commandText, params DbParameter[] commandParameters)
        {
            return Execute(commandType, commandText, commandParameters, command => command.ExecuteNonQuery());
        }

        /// <summary>
        /// 执行查询，返回数据集
        /// </summary>
        public DataSet ExecuteDataset(string commandText)
        {
            return ExecuteDataset(CommandType.Text, commandText);
        }

        /// <summary>
        /// 执行命令，每个结果集填充一个数据表
        /// </summary>
        public DataSet ExecuteDataset(CommandType commandType, string commandText, params DbParameter[] commandParameters)
        {
            return Execute(commandType, commandText, commandParameters, command =>
            {
                DataSet dataSet = new DataSet();
                // One reader can carry several result sets. DataTable.Load reads the current one
                // and moves to the next, closing the reader after the last, which ends the loop.
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (!reader.IsClosed)
                    {
                        DataTable table = new DataTable();
                        table.Load(reader);
                        dataSet.Tables.Add(table);
                    }
                }
                return dataSet;
            });
        }

        /// <summary>
        /// 执行查询，返回第一行对应的实体
        /// </summary>
        public T ExecuteObject<T>(string commandText)
        {
            return ExecuteObject<T>(commandText, null);
        }

        /// <summary>
        /// 执行带参数的查询，返回第一行对应的实体
        /// </summary>
        public T ExecuteObject<T>(string commandText, List<DbParameter> prams)
        {
            // A null parameter list is accepted because Execute skips it.
            return Execute(CommandType.Text, commandText, prams, command => ReadFirst<T>(command));
        }

        /// <summary>
        /// 执行查询，返回实体列表
        /// </summary>
        public List<T> ExecuteObjectList<T>(string commandText)
        {
            return ExecuteObjectList<T>(commandText, null);
        }

        /// <summary>
        /// 执行带参数的查询，返回实体列表
        /// </summary>
        public List<T> ExecuteObjectList<T>(string commandText, List<DbParameter> prams)
        {
            return Execute(CommandType.Text, commandText, prams, command =>
            {
                List<T> list = new List<T>();
                using (DbDataReader reader = command.ExecuteReader())
                {
                    // Each row becomes a new T, so an empty result gives an empty list rather than
                    // null.
                    while (reader.Read())
                    {
                        list.Add(Map<T>(reader));
                    }
                }
                return list;
            });
        }

        /// <summary>
        /// 执行存储过程，返回第一行对应的实体
        /// </summary>
        public T RunProcObject<T>(string procName, List<DbParameter> prams)
        {
            // ReadFirst disposes its reader before this returns. That is when ADO.NET providers
            // fill output and return-value parameters, so the caller can read them from the same
            // DbParameter objects afterwards.
            return Execute(CommandType.StoredProcedure, procName, prams, command => ReadFirst<T>(command));
        }

        /// <summary>
        /// The connection and command are both disposed when action returns or throws, so any
        /// reader must be fully consumed inside action.
        /// </summary>
        private TResult Execute<TResult>(CommandType commandType, string commandText, IEnumerable<DbParameter> prams, Func<DbCommand, TResult> action)
        {
            using (DbConnection connection = _factory.CreateConnection())
            using (DbCommand command = _factory.CreateCommand())
            {
                connection.ConnectionString = _connectionString;
                connection.Open();
                command.Connection = connection;
                command.CommandType = commandType;
                command.CommandText = commandText;
                if (prams != null)
                {
                    foreach (DbParameter parameter in prams)
                    {
                        command.Parameters.Add(parameter);
                    }
                }
                try
                {
                    return action(command);
                }
                finally
                {
                    // Detaching the parameters lets the same DbParameter objects be added to
                    // another command later; SqlClient refuses a parameter still held by another
                    // collection. Their Value survives the clear.
                    command.Parameters.Clear();
                }
            }
        }

        private static T ReadFirst<T>(DbCommand command)
        {
            using (DbDataReader reader = command.ExecuteReader())
            {
                // No row gives default(T), which is null for class types.
                return reader.Read() ? Map<T>(reader) : default(T);
            }
        }

        private static T Map<T>(IDataRecord record)
        {
            // T needs a public parameterless constructor, or Activator.CreateInstance throws.
            T item = Activator.CreateInstance<T>();
            for (int i = 0; i < record.FieldCount; i++)
            {
                // Column names match properties without regard to case. A column with no matching
                // property, such as the RowNumber column added by paging, is skipped.
                PropertyInfo property = typeof(T).GetProperty(record.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                // A NULL column leaves the property at its default value.
                if (property == null || record.IsDBNull(i))
                {
                    continue;
                }
                // For a Nullable property such as DateTime?, the conversion targets the underlying
                // type.
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                // Converts with the invariant culture. For example, a 64-bit integer 5 becomes int
                // 5 for an int property. A value that cannot convert throws.
                property.SetValue(item, Convert.ChangeType(record.GetValue(i), type, CultureInfo.InvariantCulture));
            }
            return item;
        }
    }
}
