/*
 * Runs a stored procedure and turns its outcome into a Message. Each call first appends a
 * return-value parameter to the caller's list and runs the procedure through DbHelper. It then
 * reads the return value as MessageID, with zero meaning success, and the first output parameter
 * as Content.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Game.Kernel
{
    /// <summary>
    /// 执行存储过程并把返回值与错误描述转为消息
    /// </summary>
    public static class MessageHelper
    {
        /// <summary>
        /// 执行存储过程，返回消息
        /// </summary>
        public static Message GetMessage(DbHelper database, string procName, List<DbParameter> prams)
        {
            // prams must not be null and is changed in place, so reusing the same list adds a
            // second ReturnValue parameter.
            DbParameter returnValue = AddReturnValue(database, prams);
            database.ExecuteNonQuery(CommandType.StoredProcedure, procName, prams.ToArray());
            return CreateMessage(returnValue, prams);
        }

        /// <summary>
        /// 执行存储过程，返回消息，结果的第一行放入 EntityList
        /// </summary>
        public static Message GetMessageForObject<T>(DbHelper database, string procName, List<DbParameter> prams)
        {
            DbParameter returnValue = AddReturnValue(database, prams);
            // RunProcObject disposes its reader before returning, so the return and output values
            // are set by the time CreateMessage reads them.
            T entity = database.RunProcObject<T>(procName, prams);
            Message message = CreateMessage(returnValue, prams);
            // When no row comes back, a class type gives null and EntityList stays empty.
            if (entity != null)
            {
                message.EntityList.Add(entity);
            }
            return message;
        }

        private static DbParameter AddReturnValue(DbHelper database, List<DbParameter> prams)
        {
            DbParameter returnValue = database.MakeOutParam("ReturnValue", typeof(int), 4);
            // MakeOutParam sets Output. Switching the direction makes the provider fill this
            // parameter with the procedure's return value instead.
            returnValue.Direction = ParameterDirection.ReturnValue;
            prams.Add(returnValue);
            return returnValue;
        }

        private static Message CreateMessage(DbParameter returnValue, List<DbParameter> prams)
        {
            Message message = new Message();
            // For example, a return of 1 gives MessageID 1 and Success false. Convert.ToInt32
            // turns a null Value into 0, which counts as success.
            message.MessageID = Convert.ToInt32(returnValue.Value);
            message.Success = message.MessageID == 0;
            // Only the first parameter whose direction is exactly Output is used; InputOutput
            // parameters and later outputs are ignored. With none, Content is empty.
            DbParameter output = prams.Find(p => p.Direction == ParameterDirection.Output);
            message.Content = output == null ? string.Empty : Convert.ToString(output.Value);
            return message;
        }
    }
}
