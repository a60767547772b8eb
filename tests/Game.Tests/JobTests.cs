using Xunit;

namespace Game.Tests
{
	public class JobTests
	{
		[Fact]
		public void Launch_OpensTheMainMenuWithTheBuyButton()
		{
			using (Play play = new Play())
			{
				string screen = play.Show();
				Assert.Contains("scene: Menu", screen);
				Assert.Contains("state: MainState", screen);
				Assert.Contains("label BuyButton: BUY FULL GAME", screen);
				Assert.Contains("label QuitButton: QUIT", screen);
			}
		}
	}
}
