/*
 * Fields shared by requests that start a terminal transaction: device, POS version and merchant
 * reference, plus a required POS name and vendor that have fixed defaults.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

[XmlRoot("Scr")]
public abstract class BaseDeviceRequest: BaseRequest
{
	[Required]
	public string DeviceId { get; set; }
    public string PosVersion { get; set; }
    public string MRef { get; set; }

    [Required]
	public string PosName { get; set; } = "RalvarioPOS";

    [Required]
	public string VendorId { get; set; } = "CALVOLOR";
}
