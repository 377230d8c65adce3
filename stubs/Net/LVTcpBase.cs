// Stand-in for the maker's network library (RaltaLia.Net): TCP helpers.
using System;

namespace RaltaLia.Net
{
	public class LVTcpBase
	{
		/// <summary>The port of a URI such as tcp://host:port/object.</summary>
		public static int ParseURIPort(string uri)
		{
			return new Uri(uri).Port;
		}
	}
}
