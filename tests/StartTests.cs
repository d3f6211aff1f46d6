using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void J1_BootGoesToTitleStartsAdsFetchAndKeepsGyroManager()
	{
		var p = new Play();
		p.Run("wait 1");
		Assert.Equal("Title", Engine.SceneName);
		Assert.Contains("[ads] AdAwake", p.Log);
		Assert.NotNull(Play.Find("GyroManager"));
	}
}
