// Stand-in for the maker's acquisition library (RaltaLia.Acq): data packets, the data provider the service fills and the client thread that pumps it.
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using RaltaLia.AcqInterfaces;

namespace RaltaLia.Acq
{
	/// <summary>The base of every data packet.</summary>
	[Serializable]
	public class LVAcqData
	{
	}

	/// <summary>Creates the provider the client thread reads from.</summary>
	public delegate IAcqDataProvider InitializeAcq();

	/// <summary>Receives one batch of acquired data.</summary>
	public delegate void UpdateData(LVAcqData[] aData);

	/// <summary>
	/// Background thread: calls the InitializeAcq delegate once, then hands each batch of the
	/// provider to the UpdateData delegate until StopThread.
	/// </summary>
	public class LVAcqClient : IAcqClient
	{
		private const int WaitTime = 200;

		private InitializeAcq mInitialize;
		private UpdateData mUpdate;
		private Thread mThread;
		private volatile bool mStop;

		public LVAcqClient(InitializeAcq initialize, UpdateData update)
		{
			mInitialize = initialize;
			mUpdate = update;
			mThread = new Thread(Run);
			mThread.IsBackground = true;
		}

		public void ResumeThread()
		{
			mThread.Start();
		}

		/// <summary>Stops the loop and waits for it a bounded time (it is called on the UI thread).</summary>
		public void StopThread()
		{
			mStop = true;
			mThread.Join(5 * WaitTime);
		}

		private void Run()
		{
			IAcqDataProvider provider;
			try
			{
				provider = mInitialize();
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
				return;
			}
			while (!mStop)
			{
				try
				{
					LVAcqData[] data = provider.GetData(WaitTime);
					if (data != null && !mStop)
					{
						mUpdate(data);
					}
				}
				catch (Exception e)
				{
					Trace.WriteLine(e.Message);
					Thread.Sleep(WaitTime);
				}
			}
		}
	}

	/// <summary>
	/// Provider living in the acquisition service: it keeps the latest batch of the data it was set
	/// up to receive. The service hands it each new packet through Put.
	/// </summary>
	public class LVBasicAcqDataProvider : MarshalByRefObject, IAcqDataProvider
	{
		private Type mDataType;
		private int mCount = 1;
		private ArrayList mPending = new ArrayList();
		private LVAcqData[] mLatest;

		/// <summary>Receive dataType packets, count of them per batch; the service created the provider for the interface index.</summary>
		public void InitDataReception(Type dataType, int index, int count)
		{
			lock (this)
			{
				mDataType = dataType;
				mCount = count;
				mPending.Clear();
			}
		}

		/// <summary>Takes one packet; packets of another type are ignored. A full batch replaces the one not yet read.</summary>
		public void Put(LVAcqData data)
		{
			lock (this)
			{
				if (mDataType == null || !mDataType.IsInstanceOfType(data))
				{
					return;
				}
				mPending.Add(data);
				if (mPending.Count >= mCount)
				{
					mLatest = (LVAcqData[])mPending.ToArray(typeof(LVAcqData));
					mPending.Clear();
					Monitor.PulseAll(this);
				}
			}
		}

		public LVAcqData[] GetData(int timeout)
		{
			lock (this)
			{
				if (mLatest == null)
				{
					Monitor.Wait(this, timeout);
				}
				LVAcqData[] data = mLatest;
				mLatest = null;
				return data;
			}
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
