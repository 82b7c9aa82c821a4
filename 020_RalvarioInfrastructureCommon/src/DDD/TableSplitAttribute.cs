/*
 * Attribute carrying the table split algorithm for an entity; the parameterless constructor leaves
 * SplitAlgorithm at the enum's default value.
 */
using System;
using Ralvario.Infrastructure.Common.Enums;

namespace Ralvario.Infrastructure.Common.DDD
{
    public class TableSplitAttribute : System.Attribute
    {
        public TableSplitAttribute()
        {

        }

        public TableSplitAttribute(TableSplitAlgorithmEnum splitAlgorithmEnum):this()
        {
            this.SplitAlgorithm = splitAlgorithmEnum;
        }
        public Enums.TableSplitAlgorithmEnum SplitAlgorithm { get; set; }
    }
}
