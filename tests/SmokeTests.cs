using Xunit;
namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void Runs() { Assert.True(true); }
	}
}
