/*
 * Reads single rows from one named table by passing a SELECT * built from the table name to the
 * shared DbHelper.
 */
namespace Game.Kernel
{
    /// <summary>
    /// 单表访问类
    /// </summary>
    public class TableProvider : ITableProvider
    {
        private readonly DbHelper _database;
        private readonly string _tableName;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TableProvider(DbHelper database, string tableName)
        {
            _database = database;
            _tableName = tableName;
        }

        /// <summary>
        /// 按条件返回第一行对应的实体
        /// </summary>
        public T GetObject<T>(string where)
        {
            // where is appended verbatim, so it must include the keyword itself, as in "WHERE
            // UserID = 1". The first row is mapped to T, or default when there is none.
            return _database.ExecuteObject<T>("SELECT * FROM " + _tableName + " " + where);
        }
    }
}
