/*
 * Base class for data providers. It owns one DbHelper built from the connection string and offers
 * two helpers on top of it: a per-table accessor and a paged query. The paged query first counts
 * the matching rows. It then wraps the table in a ROW_NUMBER() subquery and keeps only the rows
 * numbered for the requested page.
 */
using System;
using System.Data;

namespace Game.Kernel
{
    /// <summary>
    /// 数据提供者基类
    /// </summary>
    public abstract class BaseDataProvider
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected BaseDataProvider(string connString)
        {
            Database = new DbHelper(connString);
        }

        /// <summary>
        /// 数据库访问对象
        /// </summary>
        protected DbHelper Database { get; private set; }

        /// <summary>
        /// 获取某个表的访问对象
        /// </summary>
        protected ITableProvider GetTableProvider(string tableName)
        {
            return new TableProvider(Database, tableName);
        }

        /// <summary>
        /// 分页查询：统计行数，再按 ROW_NUMBER() 取出一页
        /// </summary>
        protected PagerSet GetPagerSet2(PagerParameters pagerParams)
        {
            string where = string.IsNullOrWhiteSpace(pagerParams.Condition) ? string.Empty : " WHERE " + pagerParams.Condition;
            // ROW_NUMBER() needs an ORDER BY, so an empty order falls back to (SELECT 0), which
            // leaves row order to the database.
            string orderBy = string.IsNullOrWhiteSpace(pagerParams.OrderBy) ? "(SELECT 0)" : pagerParams.OrderBy;
            string fields = "*";
            if (pagerParams.Fields != null && pagerParams.Fields.Length > 0)
            {
                string[] columns = new string[pagerParams.Fields.Length];
                for (int i = 0; i < columns.Length; i++)
                {
                    // An alias is applied only where FieldAlias has an entry at the same index;
                    // extra fields keep their plain names.
                    bool hasAlias = pagerParams.FieldAlias != null && i < pagerParams.FieldAlias.Length;
                    columns[i] = hasAlias ? pagerParams.Fields[i] + " AS " + pagerParams.FieldAlias[i] : pagerParams.Fields[i];
                }
                fields = string.Join(",", columns);
            }

            // Table and Condition go into the SQL text as given; only the row bounds below are
            // passed as parameters.
            int recordCount = Convert.ToInt32(Database.ExecuteDataset("SELECT COUNT(*) FROM " + pagerParams.Table + where).Tables[0].Rows[0][0]);
            long pageSize = pagerParams.PageSize;
            // Ceiling division in 64-bit arithmetic: 25 rows with page size 10 gives (25 + 9) / 10
            // = 3 pages. A page size of 0 throws DivideByZeroException.
            int pageCount = (int)((recordCount + pageSize - 1) / pageSize);

            string sql = string.Format("SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY {0}) AS RowNumber,{1} FROM {2}{3}) AS PagerTable WHERE RowNumber BETWEEN @StartRow AND @EndRow ORDER BY RowNumber",
                orderBy, fields, pagerParams.Table, where);
            // Bounds are inclusive and RowNumber starts at 1, so page 3 with size 10 asks for rows
            // 21 to 30.
            DataSet dataSet = Database.ExecuteDataset(CommandType.Text, sql,
                Database.MakeInParam("StartRow", (pagerParams.PageIndex - 1) * pageSize + 1),
                Database.MakeInParam("EndRow", pagerParams.PageIndex * pageSize));
            // The caller's page index is kept even when it lies beyond pageCount, in which case
            // the returned table is empty.
            return new PagerSet(pagerParams.PageIndex, pagerParams.PageSize, pageCount, recordCount, dataSet);
        }
    }
}
