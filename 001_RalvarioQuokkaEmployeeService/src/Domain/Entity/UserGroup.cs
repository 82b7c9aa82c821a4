/*
 * Stores one permission switch per pair of group name and field name in "usergrouptable".
 * GroupName is the parent key, FieldName is the row key, and Authorized holds the setting.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Employee.Service.Domain.Entity
{
    [TableName(tableName: "usergrouptable")]
    public class UserGroup : AbstractBaseEntity
    {
        [ParentIdField]
        public string GroupName { get; set; }
        [IdField]
        public string FieldName { get; set; }
        public bool Authorized { get; set; }
    }
}
