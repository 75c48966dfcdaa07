/*
 * One named setting, held as a name and a string value.
 */
namespace Game.Entity.NativeWeb
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class SystemSetInfo
    {
        public string SetName { get; set; }
        public string SetValue { get; set; }
    }
}
