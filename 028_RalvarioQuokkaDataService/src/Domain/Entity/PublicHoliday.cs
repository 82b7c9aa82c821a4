/*
 * Maps a holidaytable row: the holiday date is the key and carries a free-text description.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("holidaytable")]
    public class PublicHoliday : AbstractBaseEntity
    {
        [IdField]
        public DateTime Holiday { get; set; }

        public string Description { get; set; }

    }
}
