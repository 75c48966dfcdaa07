namespace Game.Kernel
{
    /// <summary>
    /// 单表访问接口
    /// </summary>
    public interface ITableProvider
    {
        T GetObject<T>(string where);
    }
}
