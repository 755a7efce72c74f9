using UnityEngine;
using Xunit;

public class HeadsetReadingTests : Host
{
	[Fact]
	public void ReadingsReachTheGettersOnceTheHeadsetIsConnected()
	{
		ThinkGearManager manager = Headset();
		Assert.Equal(0, manager.GetAttention());
		Assert.Equal(200, manager.GetWave_quality());
		Play(2f, 65, 45);
		Assert.True(manager.IsHeadsetConnected());
		Assert.Equal(65, manager.GetAttention());
		Assert.Equal(45, manager.GetMeditation());
		EngineLoop.Run(3f);
		Assert.False(manager.IsHeadsetConnected());
	}
}
