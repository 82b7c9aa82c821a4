namespace Ralvario.Quokka.Hardware.Service
{
    /// <summary>
    /// Job list formats printed on labels; the value is the format code stored in the profile.
    /// </summary>
    public enum JobNoteFormatEnum
    {
        /// <summary>40mm X 30mm label</summary>
        FMT_ELDEBEX_JOBLIST_50_30 = 11,
        /// <summary>57mm X 60mm label</summary>
        FMT_ELDEBEX_JOBLIST_80_30 = 12,
        /// <summary>35mm X 25mm label</summary>
        FMT_GALVOTO_LABEL = 15,
        /// <summary>30mm X 20mm label</summary>
        FMT_MELROVIA = 17,
        /// <summary>50mm X 30mm label</summary>
        FMT_GARVIMEX = 18,
        /// <summary>60mm X 50mm label</summary>
        FMT_GARVIMEX_W = 19,
        /// <summary>45mm X 60mm label with QRCode</summary>
        FMT_GARVIMEX_XL = 20,
        /// <summary>60mm X 100mm label with QRCode</summary>
        FMT_LANTEZA_XL_LONG = 21,
        /// <summary>40mm X 60mm label with QRCode</summary>
        FMT_LANTEZA_M_LONG = 22
    }
}
