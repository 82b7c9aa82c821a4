namespace Ralvario.Quokka.Facade.Payment.EftSignalr;

// notify to client
public delegate void EftPayNotifyResponse(string connectionId, string msgType, string message);
