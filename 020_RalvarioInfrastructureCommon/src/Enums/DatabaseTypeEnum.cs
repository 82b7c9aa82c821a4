/*
 * Selects the database engine: SqlServer (0), MySql (1) or Sqlite (2).
 */
namespace Ralvario.Infrastructure.Common.Enums
{
    public enum DatabaseTypeEnum
    {
        SqlServer = 0,


        MySql = 1,
        
            Sqlite =2
    }
}
