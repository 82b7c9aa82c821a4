/*
 * Abstract status reply whose kind is ProcessingStatus; it adds no fields of its own.
 */
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

[XmlRoot("Scr")]
public abstract class ProcessingStatusResponse : BaseStatusResponse
{
	public override ResponseTypeEnum ResponseType
	{
		get { return ResponseTypeEnum.ProcessingStatus; }
	}
}
