namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Picture record as listed to the clients (DataQueryFacade.ListPictureMeta); the same fields
    /// as the admin setup DTO.
    /// </summary>
    public class PictureMetaDTO : Ralvario.Quokka.Admin.Facade.Dtos.PictureMetaDTO
    {
    }
}
