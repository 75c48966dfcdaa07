/*
 * Result of a state-changing call: a numeric message ID, a success flag, text content, and a list
 * of returned entities that starts empty and cannot be replaced.
 */
using System.Collections.Generic;

namespace Game.Kernel
{
    /// <summary>
    /// 存储过程的执行结果
    /// </summary>
    public class Message
    {
        public bool Success { get; set; }
        public int MessageID { get; set; }
        public string Content { get; set; }
        public List<object> EntityList { get; } = new List<object>();
    }
}
