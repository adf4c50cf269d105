/*
 * Drives the text dialogue, msgbox fading and touchandsomething triggers. Talk writes a script to
 * assets/talk.txt in a new temp folder, points Application.dataPath there, lets a frame run and
 * starts that file, after which the tests step frames and press keys through Key while checking
 * name, body, portrait and time scale. The touch tests move the player into triggers and check
 * what gets spawned or loaded.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DialogueTests {
	static text Talk(string script) {
		Scene.New();
		// A new folder per call keeps repeated tests from reading each other's script.
		string dir = Path.Combine(Path.GetTempPath(), "game-data-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "assets"));
		File.WriteAllText(Path.Combine(dir, "assets", "talk.txt"), script);
		Application.dataPath = dir;
		text t = Scene.Add<text>("text");
		Scene.Frames(1);
		t.Add("talk.txt");
		return t;
	}

	static string Body() { return GameObject.Find("msg_sentence(Clone)").GetComponent<GUIText>().text; }
	/// <summary>
	/// A press frame then a release frame, so each call is one separate press.
	/// </summary>
	static void Key() { Input.Feed(true); Engine.Frame(); Input.Feed(false); Engine.Frame(); }

	[Fact]
	public void ADialogueSetsNamesAndPortraitsTypesTwoCharactersAFrameWaitsForAKeyAndEndsRunningTimeAgain() {
		// The asserts tie [N to the name, [G0 to the tatie1 portrait, [D0 to its fade to 0 and [P
		// to a line break on the same page.
		text t = Talk("[NAlice\n[G0Alice tatie/face\nHello world\n[D0\n<b>Bye</b> ok[Pnow\n123456789012345678901234567890abc\n");
		// Time stands still while the dialogue runs and is 1 again once the text object is gone.
		Assert.Equal(0, Time.timeScale);
		Scene.Frames(22);
		Assert.Equal("Alice", GameObject.Find("msg_name(Clone)").GetComponent<GUIText>().text);
		Assert.Equal("Alice", GameObject.Find("msg_nameback(Clone)").GetComponent<GUIText>().text);
		GUITexture face = GameObject.Find("tatie1(Clone)").GetComponent<GUITexture>();
		Assert.NotNull(face.texture);
		// Two characters appear per frame: He after 22 frames, Hell one frame later.
		Assert.Equal("He", Body());
		Scene.Frames(1);
		Assert.Equal("Hell", Body());
		Scene.Frames(10);
		Assert.Equal("Hello world", Body());
		Assert.Equal(0.5f, face.color.a, 2);
		Key();
		Scene.Frames(20);
		Assert.Equal("<b>Bye</b> ok\nnow", Body());
		// The back text holds the same words with the tags removed.
		Assert.Equal("Bye ok\nnow", GameObject.Find("msg_sentenceback(Clone)").GetComponent<GUIText>().text);
		Assert.Equal(0, face.color.a, 2);
		Key();
		Scene.Frames(30);
		// A 33-character line is broken after 30 characters.
		Assert.Equal("123456789012345678901234567890\nabc", Body());
		Key();
		Scene.Until(() => !t);
		Assert.Null(GameObject.Find("msg_msgbox(Clone)"));
		Assert.Null(GameObject.Find("skip(Clone)"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ATapOnSkipEndsTheDialogue() {
		text t = Talk("[NBob\nfirst line\nsecond line\n");
		GUITexture skip = GameObject.Find("skip(Clone)").GetComponent<GUITexture>();
		Scene.Frames(40);
		// Tapping skip ends the dialogue: within two frames the name is empty.
		Scene.Tap(skip);
		Scene.Frames(2);
		Assert.Equal(string.Empty, GameObject.Find("msg_name(Clone)").GetComponent<GUIText>().text);
		Scene.Until(() => !t);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AMsgboxFadesInTo04AndOnEndDrawFadesOutAndEnds() {
		Scene.New();
		msgbox m = Scene.Obj("box", typeof(GUITexture), typeof(msgbox)).GetComponent<msgbox>();
		// After 19 frames the box is not drawing yet; by 22 it is, at alpha 0.4.
		Scene.Frames(19);
		Assert.False(m.drawf);
		Scene.Frames(3);
		Assert.True(m.drawf);
		Assert.Equal(0.4f, m.GetComponent<GUITexture>().color.a, 2);
		// EndDraw fades alpha to 0 and sets endendf within 25 frames.
		m.EndDraw();
		Scene.Frames(25);
		Assert.True(m.endendf);
		Assert.Equal(0, m.GetComponent<GUITexture>().color.a);
	}

	[Fact]
	public void ThePlayerEnteringATouchTriggerSpawnsItsInstOnceOrLoadsTheNextScene() {
		Scene.New();
		Scene.Add<loadstage>("ALL_loadlevel");
		chara pl = Scene.Player(new Vector3(0, 0, -10));
		var once = Scene.Obj("once", typeof(SphereCollider), typeof(touchandsomething));
		once.GetComponent<SphereCollider>().isTrigger = true;
		once.GetComponent<touchandsomething>().inst = Scene.Prefab("event");
		var door = Scene.Obj("door", typeof(SphereCollider), typeof(touchandsomething));
		door.transform.position = new Vector3(0, 0, 10);
		door.GetComponent<SphereCollider>().isTrigger = true;
		door.GetComponent<touchandsomething>().nextscene = "town";
		// stone is a plain collider that must set off neither trigger.
		Scene.Obj("stone", typeof(SphereCollider));
		Scene.Frames(3);
		Assert.Null(GameObject.Find("event(Clone)"));
		pl.transform.position = Vector3.zero;
		Scene.Frames(3);
		Assert.NotNull(GameObject.Find("event(Clone)"));
		// With deletef left as it is, the trigger object is destroyed after its one spawn.
		Assert.False(once);
		pl.transform.position = new Vector3(0, 0, 10);
		Scene.Frames(3);
		Assert.Equal("town", Application.loadedLevelName);
	}

	[Fact]
	public void WithDeletefOffTheTriggerSpawnsOnEachEntry() {
		Scene.New();
		chara pl = Scene.Player(new Vector3(0, 0, -10));
		var spot = Scene.Obj("spot", typeof(SphereCollider), typeof(touchandsomething));
		spot.GetComponent<SphereCollider>().isTrigger = true;
		spot.GetComponent<touchandsomething>().inst = Scene.Prefab("event");
		spot.GetComponent<touchandsomething>().deletef = false;
		for (int i = 0; i < 2; i++) {
			pl.transform.position = Vector3.zero;
			Scene.Frames(3);
			pl.transform.position = new Vector3(0, 0, -10);
			Scene.Frames(3);
		}
		Assert.NotNull(GameObject.Find("event(Clone)"));
		// Renaming the first clone and still finding another shows two entries spawned two events,
		// while the spot stays.
		GameObject.Find("event(Clone)").name = "seen";
		Assert.NotNull(GameObject.Find("event(Clone)"));
		Assert.True(spot);
	}
}
