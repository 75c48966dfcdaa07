/*
 * Carries the inputs for a paged query: table, ordering, filter condition, page index, page size,
 * and an optional column list with aliases. The short constructor passes an empty condition and no
 * field list, so GetPagerSet2 adds no WHERE and selects every column.
 */
namespace Game.Kernel
{
    /// <summary>
    /// 分页查询参数
    /// </summary>
    public class PagerParameters
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PagerParameters(string table, string orderBy, int pageIndex, int pageSize)
            : this(table, orderBy, string.Empty, pageIndex, pageSize, null, null)
        {
        }

        /// <summary>
        /// 构造函数，别名与字段一一对应
        /// </summary>
        public PagerParameters(string table, string orderBy, string condition, int pageIndex, int pageSize, string[] fields = null, string[] fieldAlias = null)
        {
            Table = table;
            OrderBy = orderBy;
            // Holds the text after WHERE, without the keyword; GetPagerSet2 adds the keyword
            // itself.
            Condition = condition;
            // Page numbering starts at 1: in GetPagerSet2, page 1 starts at row 1.
            PageIndex = pageIndex;
            PageSize = pageSize;
            Fields = fields;
            // Aliases pair with Fields by index, and a shorter alias array leaves the remaining
            // fields unaliased.
            FieldAlias = fieldAlias;
        }

        public string Table { get; set; }
        public string OrderBy { get; set; }
        public string Condition { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public string[] Fields { get; set; }
        public string[] FieldAlias { get; set; }
        public int CacherSize { get; set; }
    }
}
