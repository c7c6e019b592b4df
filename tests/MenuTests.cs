using Xunit;
using static Tests.Game;

namespace Tests
{
	public class MenuTests
	{
		[Fact]
		public void MenuStartsThroughItsOwnScripts()
		{
			Start();
			Run("show");
			Assert.Equal("ver. 1.1.2", Text("VersionLabel"));
			Assert.True(Logged("label  VersionLabel: ver. 1.1.2"));
			Assert.Equal("menu", UnityEngine.Application.loadedLevelName);
		}
	}
}
