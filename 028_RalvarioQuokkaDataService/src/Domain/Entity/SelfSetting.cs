/*
 * Maps selfservicesetting: a switch and text for a begin message; no field here carries IdField.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    [TableName("selfservicesetting")]
    public class SelfSetting : AbstractBuzIdEntity
    {
        public bool EnableBeginMessage { get; set; }
        public string BeginMessage { get; set; }
    }
}
