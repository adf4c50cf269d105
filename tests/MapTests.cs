/*
 * Tests three things: the map's area choice and fast travel, the objective panel's story and quest
 * texts with its two touch buttons, and the speed-mode resolution toggle. Each test starts with
 * Scene.New, builds only the named objects its scripts use, and acts through taps and touches that
 * each take one frame.
 */
using UnityEngine;
using Xunit;

public class MapTests {
	[Fact]
	public void ATapOnAnAreaPointsAtItAndReadiesTravelWhichMoveFTTakesThroughLoadstage() {
		Scene.New();
		Scene.Add<loadstage>("ALL_loadlevel");
		var moveFT = Scene.Button("moveFT", 0.9f, 0.1f);
		touchmove_map tm = moveFT.gameObject.AddComponent<touchmove_map>();
		var exp = Scene.Obj("explain", typeof(cannottravelexp));
		var area = Scene.Button("harbor", 0.3f, 0.5f).gameObject.AddComponent<inv_map>();
		area.exp = exp;
		area.pointer = Scene.Prefab("pointer");
		area.areaprev = Scene.Obj("preview", typeof(GUITexture));
		area.area_dif = Scene.Obj("danger", typeof(GUIText));
		area.area_name = Scene.Obj("areaname", typeof(GUIText));
		area.areaicon = new Texture2D();
		area.areaname = "港口";
		area.loadscenename = "harbor";
		Scene.Frames(1);
		// With no area chosen, moveFT loads nothing.
		Scene.Tap(moveFT);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		// Choosing the area puts a pointer clone on the button and fills in the name, danger text
		// and preview icon. It also hides the explain object and enables travel.
		Scene.Tap(area.GetComponent<GUITexture>());
		Assert.Equal(new Vector3(0.3f, 0.5f, 0), GameObject.Find("pointer(Clone)").transform.position);
		Assert.Equal("港口", area.area_name.GetComponent<GUIText>().text);
		Assert.Equal("危险等级　★☆☆☆☆", area.area_dif.GetComponent<GUIText>().text);
		Assert.Same(area.areaicon, area.areaprev.GetComponent<GUITexture>().texture);
		Assert.False(exp.activeSelf);
		Assert.True(tm.enab);
		// A second tap on the same area undoes all of that.
		Scene.Tap(area.GetComponent<GUITexture>());
		Assert.Null(GameObject.Find("pointer(Clone)"));
		Assert.Equal(string.Empty, area.area_name.GetComponent<GUIText>().text);
		Assert.True(exp.activeSelf);
		Assert.False(tm.enab);
		// With FTdisable set, choosing the area does not enable travel.
		exp.GetComponent<cannottravelexp>().FTdisable = true;
		Scene.Tap(area.GetComponent<GUITexture>());
		Assert.False(tm.enab);
		exp.GetComponent<cannottravelexp>().FTdisable = false;
		// Chosen again with travel allowed, moveFT loads the area's loadscenename.
		Scene.Tap(area.GetComponent<GUITexture>());
		Scene.Tap(moveFT);
		Assert.Equal("harbor", Application.loadedLevelName);
	}

	/// <summary>
	/// Builds the panel with two text children and two 40-pixel buttons: direc at the panel's
	/// origin and trush at x 0.5. One frame then lets inv_objective fill in its texts.
	/// </summary>
	static inv_objective Objective(player p) {
		var panel = Scene.Obj("objective");
		Scene.Child(panel, "objectiveinfo", typeof(GUIText));
		Scene.Child(panel, "jobinfo", typeof(GUIText));
		Scene.Child(panel, "direc", typeof(GUITexture)).GetComponent<GUITexture>().pixelInset = new Rect(0, 0, 40, 40);
		GameObject trush = Scene.Child(panel, "trush", typeof(GUITexture));
		trush.transform.localPosition = new Vector3(0.5f, 0, 0);
		trush.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, 40, 40);
		inv_objective o = panel.AddComponent<inv_objective>();
		o.indi = new Texture2D();
		o.indistop = new Texture2D();
		Scene.Frames(1);
		return o;
	}

	static string Text(inv_objective o, string child) { return o.transform.FindChild(child).GetComponent<GUIText>().text; }

	[Fact]
	public void TheObjectivePanelShowsTheStoryObjectiveAndTheQuestAndItsButtonsDropTheQuestAndSearch() {
		Scene.New();
		Scene.Add<loadstage>("ALL_loadlevel");
		Scene.Obj("area1");
		player p = Scene.Player(Vector3.zero).GetComponent<player>();
		p.mainprogress = 0;
		p.nowquestf = true;
		// targetnum 90 is shown as 00:01:30, that is, 90 seconds.
		p.qstdata = new nowquestdata { questname = "蟹", reward = 300, kind = 1, targetname = "港口", targetnum = 90 };
		inv_objective o = Objective(p);
		Assert.Equal("前往港口\n寻找船长", Text(o, "objectiveinfo"));
		Assert.Equal("蟹报酬: 300 G\n目标: 港口 剩余00:01:30 防御", Text(o, "jobinfo"));
		// Pauses first, so the later drop of the quest can be seen to restore timeScale to 1.
		helper.Pause();
		// The touch at (10, 10) lands on direc: it toggles targetareaf and swaps the icon between
		// indistop and indi.
		Scene.Touch(new Vector2(10, 10));
		Assert.True(p.targetareaf);
		Assert.Same(o.indistop, o.transform.FindChild("direc").GetComponent<GUITexture>().texture);
		Scene.Touch(new Vector2(10, 10));
		Assert.False(p.targetareaf);
		Assert.Same(o.indi, o.transform.FindChild("direc").GetComponent<GUITexture>().texture);
		// The touch at (650, 10) lands on trush: it drops the quest, resumes time and loads the
		// bar scene.
		Scene.Touch(new Vector2(650, 10));
		Assert.False(p.nowquestf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("bar", Application.loadedLevelName);
	}

	[Fact]
	public void WithoutAQuestOrInTheCityTheObjectivePanelsButtonsStayOff() {
		Scene.New();
		player p = Scene.Player(Vector3.zero).GetComponent<player>();
		// With progress 1, no quest and forcity set, direc is dimmed to alpha 0.4, and touching it
		// leaves targetareaf off.
		p.mainprogress = 1;
		p.forcity = true;
		inv_objective o = Objective(p);
		Assert.Equal("在港口击败海怪", Text(o, "objectiveinfo"));
		Assert.Equal("当前没有任务", Text(o, "jobinfo"));
		Assert.Equal(0.4f, o.transform.FindChild("direc").GetComponent<GUITexture>().color.a, 3);
		Scene.Obj("area2");
		Scene.Touch(new Vector2(10, 10));
		Assert.False(p.targetareaf);
	}

	[Fact]
	public void SpeedModeSwitchesTo640x360AndBackTo16By9OfTheWidthItHad() {
		Scene.New();
		Screen.SetResolution(1920, 1200, true);
		GUITexture b = Scene.Button("speed", 0.5f, 0.5f);
		b.gameObject.AddComponent<speedmode>();
		// A tap in the Began phase changes nothing; each Ended tap toggles the mode. From 1920 ×
		// 1200 the screen goes to 640 × 360, then back to 1920 wide at 16:9, which gives 1920 × 9
		// / 16 = 1080 rather than the old 1200.
		Scene.Tap(b, TouchPhase.Began);
		Assert.Equal(1920, Screen.width);
		Scene.Tap(b);
		Assert.Equal(640, Screen.width);
		Assert.Equal(360, Screen.height);
		Scene.Tap(b);
		Assert.Equal(1920, Screen.width);
		Assert.Equal(1080, Screen.height);
	}
}
