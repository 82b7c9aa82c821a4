/*
 * Attribute that names an entity's database table; the parameterless constructor leaves TableName
 * null.
 */
using System;

namespace Ralvario.Infrastructure.Common.DDD
{
    public class TableNameAttribute:Attribute
    {
        public TableNameAttribute()
        {

        }
        public string TableName { get; set; }

        public TableNameAttribute(string tableName):this()
        {
            this.TableName = tableName;
        }

      

    }
}
