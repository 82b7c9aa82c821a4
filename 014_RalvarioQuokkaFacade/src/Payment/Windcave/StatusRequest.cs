using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// ScrStatus
/// </summary>
[XmlRoot("Scr")]
public class StatusRequest : BaseRequest
{
	
}
