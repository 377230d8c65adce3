// Stand-in for the maker's acquisition interfaces library (RaltaLia.AcqInterfaces): the remoting factory and the acquisition contracts.
using System;

namespace RaltaLia.AcqInterfaces
{
	/// <summary>Remoting factory: hands out the objects a process serves.</summary>
	public interface IFactory
	{
		object CreateInstance(Type interfaceType, object[] args);
		object GetInstanceOf(Type type);
		object CreateMultiInstance(Type type, int index, object[] args);
		object GetMultiInstanceOf(Type type, int index);
		int GetNbInstance(Type type);
	}

	/// <summary>A client that pumps acquired data.</summary>
	public interface IAcqClient
	{
	}

	/// <summary>Source of acquired data batches.</summary>
	public interface IAcqDataProvider
	{
		/// <summary>The next batch, or null when none came within timeout milliseconds.</summary>
		RaltaLia.Acq.LVAcqData[] GetData(int timeout);
	}
}
