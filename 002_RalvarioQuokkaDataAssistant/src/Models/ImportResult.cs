/*
 * Carries an import's outcome: a success flag, the counts of inserted, updated and failed rows,
 * and a failure message, and turns them into text for the client.
 */
using System;

namespace Ralvario.Quokka.DataAssistant.Models
{
    public class ImportResult
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccess { get; set; }
        /// <summary>
        /// 添加成功数量
        /// </summary>
        public int AddSuccessCount { get; set; }
        /// <summary>
        /// 更新成功数量
        /// </summary>
        public int UpdateSuccessCount { get; set; }
        /// <summary>
        /// 失败数量
        /// </summary>
        public int FailCount { get; set; }
        /// <summary>
        /// 失败信息
        /// </summary>
        public string FailMessage { get; set; }

        /// <summary>
        /// 转换为消息，用于返回给客户端
        /// </summary>
        /// <returns></returns>
        public String ToMessage()
        {
            if (!this.IsSuccess)
            {
                // A failure with a message reports only that message. Without one, added plus
                // updated rows are reported as verified and FailCount as failed. For example, 3
                // added, 2 updated and 1 failed gives 5 and 1.
                if (!string.IsNullOrWhiteSpace(this.FailMessage))
                    return string.Format("Import fail. {0}", this.FailMessage);
                else
                    return string.Format("Import fail.Verification successful: {0} rows,verification fail:{1} rows. ", this.AddSuccessCount + this.UpdateSuccessCount, this.FailCount);
            }
            else
            {
                // On success, inserts and updates are reported separately and FailMessage is
                // ignored.
                return string.Format("Import successful.Insert: {0} rows,update:{1} rows. ", this.AddSuccessCount, this.UpdateSuccessCount);
            }
        }
    }
}
