// Stand-in for the host application's RPC framework (GalvoZa.BMXNet): the connection that a host hands
// to its controls, passing each call to the stand-in server in RpcServer.cs.
namespace GalvoZa.BMXNet
{
    public interface BMXNetConsumer
    {
        BMXNetSession Bmx { get; set; }
    }

    public class BMXNetSession
    {
        readonly RpcServer _server;

        public BMXNetSession(RpcServer server)
        {
            _server = server;
        }

        public string TransmitRPC(string rpc, string parameter, string context)
        {
            return _server.Answer(rpc, parameter);
        }
    }
}
