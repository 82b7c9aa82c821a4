/*
 * Declares gateway operations to fetch a reservation token, log in with user name and password,
 * and list merchant branches.
 */
namespace Ralvario.Quokka.Online.Service.Application;

using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Online.Service.Dommain.Gateway;

public interface IGatewayService
{
    //查询订位操作token
    RespMessage<GatewayTokenDTO> GetGatewayReservationToken();
    //登录
    RespMessage<GatewayLoginDTO> Login(string userName, string password);
    RespMessage<ItemListRecord<GatewayMerchantDTO>> ListBranch();
}
