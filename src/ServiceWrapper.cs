using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Builds a WCF channel to the application server over net.tcp; the channel goes to
	/// net.tcp://host:port/ followed by the contract's name.
	/// </summary>
	public class ServiceWrapper<T>
	{
		private readonly ChannelFactory<T> factory;

		public ServiceWrapper(string host, string port)
		{
			// The contract demands a session, and net.tcp gives one.
			factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + host + ":" + port + "/" + typeof(T).Name));
		}

		/// <summary>
		/// A new channel from the factory, through which the caller makes its calls.
		/// </summary>
		public T Channel
		{
			get { return factory.CreateChannel(); }
		}
	}
}
