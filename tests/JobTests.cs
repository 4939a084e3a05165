using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, started as the host starts it.
public class JobTests : GameTest {
	[Fact]
	public void Job06_TheTrainFollowsItsPathOnTheSliderAndTheBrakeStopsIt() {
		Train(Z(2), Z(4), Z(6, 2), Z(6, 4), Z(6, 6), Z(6, 8), Z(6, 10), Z(6, 12), Z(6, 14));
		Run(1);
		Assert.Equal(Vector3.zero, engine.transform.position);
		slider.value = 0.99f;
		Until(() => engine.transform.position.x > 3, 60);
		Assert.InRange(engine.transform.position.z, 4, 8);
		Assert.True(Vector3.Dot(engine.transform.forward, new Vector3(1, 0, 0)) > 0.8f);

		Global.BrakeState = true;
		Run(0.1f);
		Assert.Equal(0, slider.value);
		Until(() => TrainEngine.gearLevel == 0, 60);
		var rest = engine.transform.position;
		Run(2);
		Assert.Equal(rest, engine.transform.position);
	}
}
