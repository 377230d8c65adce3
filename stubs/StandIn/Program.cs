// Stand-in for the suite's acquisition service: serves IFactory as GarmeTecAcq.rem and plays the
// data acquisition interface from the signals in a text file.
//
//   mono StandIn.exe <signals file> [port ...]      serves on TCP 9165 and each port given
//   mono StandIn.exe host <signals file> <path to BrimeVex.exe> [client port]
//                                                   serves, and plays the host too (Host.cs)
//
// Signals file: one line per channel, '#' starts a comment, channels not listed are zero.
//   <channel> <rms> <phase deg> [dc] [hN=rms[@deg] ...] [max=peak]
//   channel: E1-E4, I1-I4, AI1-AI8, speed; rms and phase are those of the fundamental; hN adds
//   harmonic N; max is the input's peak range: samples beyond it are clipped and reported.
//   freq <Hz>   frequency of the fundamental (default: the base frequency the window sets);
//               50 makes the interface report a 50 Hz network, anything else 60 Hz.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.StandIn
{
	/// <summary>The service's factory: one controller per interface index, providers fed by it.</summary>
	public class Factory : MarshalByRefObject, IFactory
	{
		Hashtable mControllers = new Hashtable();
		double[][] mSignals;
		float mFrequency;

		public Factory(double[][] signals, float frequency)
		{
			mSignals = signals;
			mFrequency = frequency;
		}

		public override object InitializeLifetimeService() { return null; }

		LVEmsDaiController Controller(int index)
		{
			lock (mControllers)
			{
				if (!mControllers.ContainsKey(index))
				{
					Console.WriteLine("[" + index + "] interface opened");
					mControllers[index] = new LVEmsDaiController(index, "SI-" + index.ToString("0000"), mSignals, mFrequency,
						mFrequency == 50 ? LVEmsGlobal.ACNetwork.Freq_50 : LVEmsGlobal.ACNetwork.Freq_60);
				}
				return (LVEmsDaiController)mControllers[index];
			}
		}

		public object GetMultiInstanceOf(Type type, int index)
		{
			if (type == typeof(IEmsDaiController))
				return Controller(index);
			throw new Exception("Type " + type.FullName + " unknown to " + GetType().FullName);
		}

		public object CreateMultiInstance(Type type, int index, object[] args)
		{
			if (type != typeof(LVBasicAcqDataProvider))
				throw new Exception("Type " + type.FullName + " unknown to " + GetType().FullName);
			Console.WriteLine("[" + index + "] CreateMultiInstance(" + type.Name + ")");
			LVBasicAcqDataProvider provider = new LVBasicAcqDataProvider();
			Controller(index).AddProvider(provider);
			return provider;
		}

		public object CreateInstance(Type interfaceType, object[] args) { return CreateMultiInstance(interfaceType, 0, args); }
		public object GetInstanceOf(Type type) { return GetMultiInstanceOf(type, 0); }
		public int GetNbInstance(Type type) { lock (mControllers) return mControllers.Count; }
	}

	public static class Program
	{
		static readonly string[] Channels = { "E1", "E2", "E3", "E4", "I1", "I2", "I3", "I4",
			"AI1", "AI2", "AI3", "AI4", "AI5", "AI6", "AI7", "AI8", "SPEED" };

		/// <summary>Reads the signals file into the controller's layout: dc, range, then rms and phase per harmonic.</summary>
		static double[][] ReadSignals(string path, out float frequency)
		{
			double[][] signals = new double[Channels.Length][];
			frequency = 0;
			foreach (string raw in File.ReadAllLines(path))
			{
				string[] w = raw.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0)
					continue;
				if (w[0].ToLowerInvariant() == "freq")
				{
					frequency = float.Parse(w[1], CultureInfo.InvariantCulture);
					continue;
				}
				int ch = Array.IndexOf(Channels, w[0].ToUpperInvariant());
				if (ch < 0 || w.Length < 3)
					throw new FormatException(path + ": " + raw);
				ArrayList s = new ArrayList { 0.0, 0.0, Num(w[1]), Num(w[2]) };
				for (int i = 3; i < w.Length; i++)
				{
					string[] kv = w[i].ToLowerInvariant().Split('=');
					if (kv.Length == 1)
						s[0] = Num(kv[0]);
					else if (kv[0] == "max")
						s[1] = Num(kv[1]);
					else
					{
						int h = int.Parse(kv[0].TrimStart('h'));
						string[] rp = kv[1].Split('@');
						while (s.Count < 2 * h + 2)
							s.Add(0.0);
						s[2 * h] = Num(rp[0]);
						s[2 * h + 1] = rp.Length > 1 ? Num(rp[1]) : 0.0;
					}
				}
				signals[ch] = (double[])s.ToArray(typeof(double));
			}
			return signals;
		}

		static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Serves the factory on one TCP port with its own formatter sink.</summary>
		static void Listen(int port)
		{
			Hashtable props = new Hashtable { { "name", "tcp" + port }, { "port", port } };
			BinaryServerFormatterSinkProvider sink = new BinaryServerFormatterSinkProvider();
			sink.TypeFilterLevel = TypeFilterLevel.Full;
			ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), sink), false);
			Console.WriteLine("listening on tcp://localhost:" + port + "/GarmeTecAcq.rem");
		}

		public static int Main(string[] args)
		{
			string[] host = args.Length > 2 && args[0] == "host" ? args : null;
			if (host != null)
				args = new[] { host[1] };
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: StandIn.exe <signals file> [port ...] | host <signals file> <path to BrimeVex.exe> [client port]");
				return 1;
			}
			float frequency;
			Factory factory = new Factory(ReadSignals(args[0], out frequency), frequency);
			ArrayList ports = new ArrayList { 9165 };
			for (int i = 1; i < args.Length; i++)
				if (!ports.Contains(int.Parse(args[i])))
					ports.Add(int.Parse(args[i]));
			foreach (int port in ports)
				Listen(port);
			RemotingServices.Marshal(factory, "GarmeTecAcq.rem", typeof(IFactory));
			if (host != null)
				return Host.Run(factory, host[2], host.Length > 3 ? int.Parse(host[3]) : 9185);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
