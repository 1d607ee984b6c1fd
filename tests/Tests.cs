using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Tests
{
	public Tests ()
	{
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Application.LoadLevel ("Test");
	}

	[Fact]
	public void SelectAfterNextSavesTheCarAndLoadsLevelSelection ()
	{
		CarSelection car = new GameObject ("Scripts").AddComponent<CarSelection> ();
		car.carTextures = new Texture[] { new Texture (), new Texture () };
		car.playerCar = new GameObject ("Car");
		car.playerCar.AddComponent<Renderer> ();
		car.Cam = new GameObject ("Camera");
		Engine.Frame (0.1f);
		car.Next ();
		car.Select ();
		Assert.Equal (1, PlayerPrefs.GetInt ("CarColor"));
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
	}
}
