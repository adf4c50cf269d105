/*
 * Fills the objective screen and handles its two buttons. Start reads the scenario text resource,
 * where each line holds an objective text and a target area index separated by a space. Both
 * values are looked up by the player's mainprogress. The trush button abandons the current quest
 * and loads the bar scene, and the direc button toggles a search for the target area.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class inv_objective : MonoBehaviour {
	public Texture2D indistop;
	public Texture2D indi;
	List<string> data;
	List<string> targetdata;
	GUIText objinfo;
	GUIText jobinfo;
	GUITexture direc;
	player pl;
	GUITexture trush;
	// Use this for initialization
	void Start () {
		pl = GameObject.Find("Player").GetComponent<player>();
		data = new List<string>();
		objinfo = transform.FindChild("objectiveinfo").GetComponent<GUIText>();
		jobinfo = transform.FindChild("jobinfo").GetComponent<GUIText>();
		direc = transform.FindChild("direc").GetComponent<GUITexture>();
		trush  = transform.FindChild("trush").GetComponent<GUITexture>();
		targetdata = new List<string>();
		TextAsset csvfile = Resources.Load("data/scenario",typeof(TextAsset)) as TextAsset;
		StringReader reader = new StringReader(csvfile.text);
		// Every line needs at least two space-separated fields for the second field to be read.
		// Underscores in the first field become line breaks on screen.
		while(reader.Peek() > -1){
			string[] CSVArr = reader.ReadLine().Split(' ');
			data.Add(CSVArr[0]);
			targetdata.Add (CSVArr[1]);
		}
		objinfo.text = data[pl.mainprogress].Replace("_","\n");
		if(pl.nowquestf){
			jobinfo.text = pl.qstdata.questname + "报酬: " + pl.qstdata.reward + " G" + "\n" + "目标: " ;
			// kind picks the wording of the goal. Kind 0 counts enemies left to defeat, kind 1
			// shows the remaining defense time through SecToPlayTime, and kind 2 counts items left
			// to collect.
			if(pl.qstdata.kind == 0){
				jobinfo.text+= pl.qstdata.targetname + " 剩余" + pl.qstdata.targetnum + "只击败";
			}else if(pl.qstdata.kind == 1){
				jobinfo.text+= pl.qstdata.targetname + " 剩余" + helper.SecToPlayTime(pl.qstdata.targetnum) + " 防御";
			}else if(pl.qstdata.kind == 2){
				jobinfo.text+= pl.qstdata.targetname + " 剩余" + pl.qstdata.targetnum + "个收集";
			}
		}else{
			trush.color = new Color(0.2f,0.2f,0.2f,0.4f);
			jobinfo.text = "当前没有任务";

		}

		if(pl.targetareaf){
			direc.texture = indistop;
		}
		// When forcity is set, the button is dimmed and neither direc branch in Update runs.
		if(pl.forcity){
			direc.color = new Color(0.2f,0.2f,0.2f,0.4f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(pl.nowquestf){
			if(Input.touchCount > 0){
				Touch t = Input.GetTouch(0);
				if(t.phase == TouchPhase.Ended && trush.HitTest(t.position)){
					pl.nowquestf = false;
					helper.Play ();
					GameObject.Find("ALL_loadlevel").GetComponent<loadstage>().LoadLevel("bar",true);
				}
			}
		}
		if(!pl.targetareaf && !pl.forcity){
			if(Input.touchCount > 0){
				Touch t = Input.GetTouch(0);
				if(t.phase == TouchPhase.Ended && direc.HitTest(t.position)){
					pl.SearchTargetArea(int.Parse(targetdata[pl.mainprogress]));
					// SearchTargetArea decides targetareaf, and the stop texture is shown only if
					// it became true.
					if(pl.targetareaf){
						direc.texture = indistop;
					}
				}
			}
		}else if(pl.targetareaf && !pl.forcity){
			if(Input.touchCount > 0){
				Touch t = Input.GetTouch(0);
				if(t.phase == TouchPhase.Ended && direc.HitTest(t.position)){
					pl.targetareaf = false;
					direc.texture = indi;
				}
			}
		}
	}
}
