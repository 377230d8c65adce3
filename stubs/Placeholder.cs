namespace RaltaLia.Acq
{
	/// <summary>Stand-in for the maker's acquisition library: the base of every data packet.</summary>
	[System.Serializable]
	public class LVAcqData
	{
	}
}
