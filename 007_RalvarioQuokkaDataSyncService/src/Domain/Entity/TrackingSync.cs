/*
 * Represents a change-log row in the trackingsync table: one operation on one row of a named
 * table, with its row data, commit state and failure details. GetTableName maps TableName to the
 * table name used under the current merchant mode.
 */
using System;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.DataSync.Service.Domain.Entity
{
    [TableName("trackingsync")]
    public class TrackingSync : AbstractBuzIdEntity
    {
        public string TableName { get; set; }

        public string TableId { get; set; }

        public string TableParentId { get; set; }

        public string DataId { get; set; }

        public string DataParentId { get; set; }

        public DataOperateType OperateType { get; set; }

        [OrderByField]
        public DateTime OperateAt { get; set; }

        public string RowsData { get; set; }

        public bool CommitStatus { get; set; }

        public DateTime? CommitAt { get; set; }

        public int FailCount { get; set; }

        public string FailMessage { get; set; }

        public DateTime CreateAt { get; set; }


        public string GetTableName()
        {
            // With multi-merchant support, the base names orderh, orderi and recvacct map to a
            // split name from DdEntityHelper. Without it, a suffixed name such as orderh_x folds
            // back to orderh. Any other name is returned lowercased.
            if (StaticConfig.Settings.SupportMultiMerchant)
            {
                if (this.TableName.ToLower() == "orderh"
                    || this.TableName.ToLower() == "orderi"
                    || this.TableName.ToLower() == "recvacct")
                {
                    return DdEntityHelper.GetDefaultSplitTableName(this.TableName.ToLower());
                }
            }
            else
            {
                if (this.TableName.ToLower().StartsWith("orderh_"))
                {
                    return "orderh";
                }
                if (this.TableName.ToLower().StartsWith("orderi_"))
                {
                    return "orderi";
                }
                if (this.TableName.ToLower().StartsWith("recvacct_"))
                {
                    return "recvacct";
                }
            }
         
          
            return this.TableName.ToLower();
        }
    }
}
