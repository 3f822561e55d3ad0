using Xunit;

namespace IxvoTia.Tests.Framework
{
	[Collection("Programm")]
	public class HauptmenueTests
	{
		private readonly HinterDerLizenz programm;
		public HauptmenueTests(HinterDerLizenz programm) { this.programm = programm; }

		[Fact]
		public void Anmeldung_hinter_der_Lizenz()
		{
			Assert.NotNull(programm.Lauf);
		}
	}
}
