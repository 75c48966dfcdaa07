// Stand-in for SQL Server and the platform's databases: their stored procedures, one method each.
namespace Game.Stubs.SqlServer
{
    /// <summary>
    /// 存储过程的替身：每个方法返回存储过程的返回值（0 为成功）
    /// </summary>
    public static class StandInProcedures
    {
        /// <summary>
        /// 新闻详情：IsLoaded 为 1 时浏览量加一
        /// </summary>
        public static int NativeWeb_GetNewsInfo(ProcedureCall call)
        {
            if (call.Long("IsLoaded") == 1)
            {
                call.Execute("UPDATE News SET VisitCount=VisitCount+1 WHERE NewsID=@NewsID");
            }
            return call.Done("SELECT * FROM News WHERE NewsID=@NewsID");
        }
    }
}
