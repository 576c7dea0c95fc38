// Stand-in helper for the RabbitMQ cloud stand-in: implements a RabbitMQ.Client interface (IConnectionFactory,
// IConnection, IModel) by handing each call to a function; members it does not handle return their default.
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Stubs.RabbitCloud
{
    internal class InterfaceProxy : RealProxy
    {
        private readonly Func<string, object[], object> _handler;

        private InterfaceProxy(Type type, Func<string, object[], object> handler) : base(type)
        {
            _handler = handler;
        }

        public static T Create<T>(Func<string, object[], object> handler)
        {
            return (T)new InterfaceProxy(typeof(T), handler).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            try
            {
                var result = _handler(method.Name, call.Args);
                if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                    result = Activator.CreateInstance(method.ReturnType);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
        }
    }
}
