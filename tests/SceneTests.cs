/*
 * Tests small scene scripts one at a time: event_theo's scaling messages, the tracerock trap,
 * SpinningRotor, the water tile's hand-off to PlanarReflection and WaterBase alongside
 * SpecularLighting, and helper's time text, pause and screen scaling. Each test builds only its
 * own objects after Scene.New.
 */
using UnityEngine;
using Xunit;

public class SceneTests {
	[Fact]
	public void EventTheoEnlargesAndEnsmallsTheXAndZScale() {
		Scene.New();
		var e = Scene.Add<event_theo>("theo_event");
		e.transform.localScale = new Vector3(0, 2, 0);
		e.gameObject.SendMessage("Enlarge");
		Scene.Frames(10);
		Assert.Equal(new Vector3(0.05f, 2, 0.05f), e.transform.localScale);
		Scene.Frames(20);
		Assert.Equal(new Vector3(0.1f, 2, 0.1f), e.transform.localScale);
		e.gameObject.SendMessage("Ensmall");
		Scene.Frames(20);
		Assert.Equal(new Vector3(0, 2, 0), e.transform.localScale);
	}

	[Fact]
	public void TheRockTrapFollowsThePlayerWarnsRaisesAndLowersTheRockEverySevenSeconds() {
		Scene.New();
		chara pl = Scene.Player(new Vector3(4, 0, 6));
		var trap = Scene.Add<tracerock>("trap");
		trap.transform.position = new Vector3(0, 1, 0);
		trap.rock = Scene.Obj("rock");
		trap.apeffect = Scene.Add<ParticleSystem>("warn");
		trap.downposY = -3;
		trap.upposY = 2;
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(4, 1, 6), trap.transform.position);
		Assert.Equal(new Vector3(4, -3, 6), trap.rock.transform.position);
		pl.transform.position = new Vector3(5, 0, 6);
		Engine.Run(1);
		Assert.Equal(new Vector3(5, 1, 6), trap.transform.position);
		Assert.True(trap.apeffect.isPlaying);
		Engine.Run(1.6f);
		Assert.Equal(5, trap.rock.transform.position.x, 3);
		Assert.Equal(6, trap.rock.transform.position.z, 3);
		Engine.Run(1.4f);
		Assert.False(trap.apeffect.isPlaying);
		Assert.Equal(2, trap.rock.transform.position.y, 1);
		Engine.Run(2);
		Assert.Equal(-3, trap.rock.transform.position.y, 1);
		Engine.Run(1);
		Assert.Equal(new Vector3(5, -3, 6), trap.rock.transform.position);
	}

	[Fact]
	public void ASpinningRotorTurnsAboutZEachFixedStep() {
		Scene.New();
		var r = Scene.Add<SpinningRotor>("rotor");
		r.degspeed = 3;
		Engine.Run(0.1f, 0.02f);
		Assert.Equal(15, r.transform.localEulerAngles.z, 2);
		Assert.Equal(0, r.transform.localEulerAngles.x, 3);
	}

	[Fact]
	public void AWaterTileAboutToRenderHandsItselfToTheReflectionAndWaterOfItsParentAndTheLightIsSetEachFrame() {
		Scene.New();
		Camera cam = Scene.Add<Camera>("camera");
		var water = Scene.Obj("water", typeof(PlanarReflection), typeof(WaterBase));
		water.GetComponent<WaterBase>().sharedMaterial = new Material();
		var light = Scene.Obj("sun");
		light.transform.rotation = Quaternion.Euler(90, 0, 0);
		water.AddComponent<SpecularLighting>().specularLight = light.transform;
		GameObject tile = Scene.Child(water, "tile", typeof(Renderer), typeof(WaterTile));
		Scene.Frames(1);
		Assert.Same(tile.transform, water.GetComponent<PlanarReflection>().renderingTile);
		Assert.Same(cam, water.GetComponent<PlanarReflection>().renderingCamera);
		Assert.Same(tile.transform, water.GetComponent<WaterBase>().renderingTile);
		Assert.Same(cam, water.GetComponent<WaterBase>().renderingCamera);
		Scene.Near(new Vector3(0, -1, 0), water.GetComponent<WaterBase>().sharedMaterial.GetVector("_WorldLightDir"));
	}

	[Fact]
	public void HelperFormatsPlayTimePausesAndScalesToTheScreenWidth() {
		Scene.New();
		Assert.Equal("01:02:05", helper.SecToPlayTime(3725.9f));
		helper.Pause();
		Assert.Equal(0, Time.timeScale);
		helper.Play();
		Assert.Equal(1, Time.timeScale);
		Screen.SetResolution(640, 360, false);
		Assert.Equal(320, helper.GetRightPosX(640));
		Assert.Equal(320, helper.GetRightPosY(640));
	}
}
