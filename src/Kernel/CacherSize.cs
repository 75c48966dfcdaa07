namespace Game.Kernel
{
    /// <summary>
    /// 分页缓存大小
    /// </summary>
    public static class CacherSize
    {
        public const int Min = 1;
    }
}
