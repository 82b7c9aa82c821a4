/*
 * Button-press request naming the pressed button and its value; the UI type defaults to Bn.
 */
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// ScrButton Request
/// </summary>
[XmlRoot("Scr")]
public class ButtonRequest : BaseRequest
{
	public string Name { get; set; }
	public string Val { get; set; }
	public string UiType { get; set; } = "Bn";
}
