/*
 * Names the kinds of database migration script step, such as adding a table, column, index or
 * trigger.
 */
namespace Ralvario.Quokka.Data.Repository.Migration
{
    public enum DBScriptTypeEnum
    {
        AddTable,
        AddColumn,
        AddIndex,
        DealData,
        AddTrigger,
        ChannelTableSchema,
        ConditionUpdate,
        CopyTable,
        Other,
        DropIndex
    }
}
