/*
 * Result of one paged query, read-only from outside: the requested page index and size, the total
 * page and record counts, and the DataSet holding that page's rows.
 */
using System.Data;

namespace Game.Kernel
{
    /// <summary>
    /// 分页结果
    /// </summary>
    public class PagerSet
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PagerSet(int pageIndex, int pageSize, int pageCount, int recordCount, DataSet pageSet)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
            PageCount = pageCount;
            RecordCount = recordCount;
            PageSet = pageSet;
        }

        public int PageIndex { get; private set; }
        public int PageSize { get; private set; }
        public int PageCount { get; private set; }
        public int RecordCount { get; private set; }
        /// <summary>
        /// From GetPagerSet2, the page rows are in Tables[0] and carry an extra RowNumber column.
        /// </summary>
        public DataSet PageSet { get; private set; }
    }
}
