/*
 * SignalR hub that connects EFTPOS clients to SignalEftHandler. A client call to SendMessage wraps
 * its arguments and the connection id into an EftCommandRequest and hands it to the handler, which
 * is taken from the Ninject kernel. Replies come back through the static PayNotifyResponse
 * callback, which OnPayNotifyResponse forwards to the original connection. Connections that pass a
 * MachineId query value join a group with that name.
 */
using Microsoft.AspNetCore.SignalR;
using Ninject;
using System;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Facade.Payment.EftSignalr;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Payment.Service.Domain.Dtos;

namespace Ralvario.Quokka.Api
{
    public class EftHub : Hub
    {
        public EftHub()
        {

        }
        /// <summary>
        /// Resolved from the kernel on each access; its lifetime depends on the kernel bindings.
        /// </summary>
        private SignalEftHandler EftHandler
        {
            get
            {
                return StaticUtility.Kernel.Get<SignalEftHandler>();
            }
        }

        /// <summary>
        /// The callback is registered once and bound to the first hub instance, but it touches only
        /// the static hub context, so it still works after that instance is gone.
        /// </summary>
        public void SendMessage(string merchantId, string branchId, string machineId, string commandCode, string message, int Seq)
        {
            try
            {
                //未指定回调函数时才设置回调，EFT需要采用Loop的方式获取返回
                if(SignalEftHandler.PayNotifyResponse==null)
                    SignalEftHandler.PayNotifyResponse = OnPayNotifyResponse;

                LogHelper.Debug("ConnectionId:{0}, InvokeMe4thod: {1}", this.Context.ConnectionId, "Send");

                var requestModel = new EftCommandRequest()
                {
                    connectionId = this.Context.ConnectionId,
                    merchantId = merchantId ,
                    branchId = branchId,
                    machineId = machineId,
                    commandCode = commandCode,
                    message = message,
                    Seq = Seq
                };
                // Failures in the handler are logged here and are not reported back to the caller.
                EftHandler.HandleSingalRMessage(requestModel);
            }
            catch (Exception ex)
            {
                LogHelper.Error("EFTPOS给服务端发送消息失败", ex);
            }
        }

        public void OnPayNotifyResponse(string connectionId, string commandCode, string message)
        {
            try
            {
                // The client method "addMessage" receives "server", the command code and the
                // message; the send is not awaited, so this catch sees only errors raised before
                // the task is returned.
                HuContextManager.HubContext.Clients.Client(connectionId).SendAsync("addMessage", "server", commandCode, message);

            }
            catch (Exception ex)
            {
                LogHelper.Error("通知客户端", ex);
            }
        }

        public override Task OnConnectedAsync()
        {
            // Group names are machine ids, so all connections from one machine share a group.
            var machineId = Context.GetHttpContext().Request.Query["MachineId"].ToString();
            if (!string.IsNullOrEmpty(machineId))
            {
                Groups.AddToGroupAsync(Context.ConnectionId, machineId);
            }

            return base.OnConnectedAsync();
        }
        public override Task OnDisconnectedAsync(Exception exception)
        {
            return base.OnDisconnectedAsync(exception);
        }        
    }
}
