using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SkyColorsLoad()
	{
		Assert.NotEqual(Color.magenta, GSeason.Instance.SkyboxDay);
	}
}
