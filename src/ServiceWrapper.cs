using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Builds a WCF channel to the application server over net.tcp. valueA is the application
	/// server's host and valueB its port; the channel goes to net.tcp://valueA:valueB/ followed
	/// by the contract's name.
	/// </summary>
	public class ServiceWrapper<T>
	{
		private readonly ChannelFactory<T> factory;

		public ServiceWrapper(string valueA, string valueB)
		{
			// The contract demands a session, and net.tcp gives one.
			factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name));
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
