using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// テキスト

public class text : MonoBehaviour {
	
	private delegate void script(string arg);		// スクリプトするやつ
	
	private GameObject msgb;		// ゲームぼじぇくと		メッセージボックス
	private GameObject nam;			// ゲームぼじぇくと		名前
	private GameObject namback;		// ゲームぼじぇくと		名前後ろ
	private GameObject body;		// ゲームぼじぇくと		メッセージ
	private GameObject bodyback;	// ゲームぼじぇくと		メッセージ後ろ
	private GameObject skip;		// ゲームぼじぇくと		スキップ
	
	private GameObject[] tatie = new GameObject[4];		// 立ち絵
	private bool[] usetatie = new bool[4];				// 立ち絵使うか
	private float[] tatiecolor = new float[4];			// 立ち絵のみえかた
	private float[] tatiealpha = new float[4];			// 立ち絵のα
	private string[] tatiename = new string[4];			// 立ち絵の名前
	
	private int count;			// めーきんぐてきすと用
	private script[] scri;		// テキスト解析
	private bool readf;			// ロードできたか
	private bool setu;			// 初期設定できたかどうか
	private bool drawf;			// 描画できるか
	private float alpha;		// α値
	private bool scruse;		// スクリプト使えるか
	private bool waitf;			// まつ
	private bool endf;			// 終わり
	private string sent = String.Empty;	// 読み込んだテキスト
	private bool headf = true;	// 頭かどうか
	private bool renzokuf;		// 連続押し防止
	private int valid;			// ウィンドウ内の文字
	private int nowline;		// 今の行
	private bool tagf;			// タグ処理モード
	private string nowtag;		// 今読みこんでるタグ
	private List<int> tagpos;	// タグの位置
	private BitArray dpic;		// 立ち絵消したかフラグ
	
	public int GetIndex(string s){
		return ((s[0] - 'A') + (s[1] - 'A') * 26 + (s[s.Length-1] - 'A') * 26 * 26) % 1000;
	}
	
	// 登場人物
	
	public void AddName(ref int cou){
		nam.GetComponent<GUIText>().text = String.Empty;
		namback.GetComponent<GUIText>().text = String.Empty;
		while(true){
			if(sent[cou] != '^'){
				nam.GetComponent<GUIText>().text += sent[cou];
				namback.GetComponent<GUIText>().text += sent[cou];
				cou ++;
			}
			else{
				cou ++;
				headf = true;
				break;
			}
		}
	}
	
	// きごうとせりふの認識
	
	public void MakeText(){
		msgbox m = msgb.GetComponent("msgbox") as msgbox;
		if(!endf && !waitf && readf && m.drawf){
			if(headf){
				valid = 0;
				nowline = 0;
				if(count < sent.Length){
					if(sent[count] == '[' || sent[count] == '?'){
						if(sent[count+1] == 'N'){
							count += 2;
							AddName(ref count);
							MakeText();
							return;
						}
						else if(sent[count+1] == 'G'){
							count += 2;
							int num = int.Parse(sent[count].ToString());
							count ++;
							usetatie[num] = true;
							tatiecolor[num] = 0.3f;
							tatiealpha[num] = 0;
							while(sent[count] != ' '){
								tatiename[num] += sent[count];
								count ++;
							}
							count ++;
							string s = String.Empty;
							while(sent[count] != '^'){
								s += sent[count];
								count ++;
							}
							s += '\0';
							tatie[num].GetComponent<GUITexture>().texture = Resources.Load(s) as Texture2D;
							count ++;
							headf = true;
							MakeText();
							return;
						}
						else if(sent[count+1] == 'D'){
							count += 2;
							int num = int.Parse(sent[count].ToString());
							tatiename[num] = String.Empty;
							usetatie[num] = false;
							count += 2;
							headf = true;
							MakeText();
							return;
						}
					}
					headf = false;
				}
			}
			for(int j = 0;j < 2;j ++){
				if(count < sent.Length){
					if(sent[count] == '^'){
						waitf = true;
						count ++;
						headf = true;
						break;
					}
					else if(sent[count] == '['){
						count ++;
						if(sent[count] == 'P'){
							count ++;
							++ nowline;
							body.GetComponent<GUIText>().text += '\n';
							bodyback.GetComponent<GUIText>().text += '\n';
							while(valid < nowline * 30){
								valid ++;
							}
							j = -1;
							continue;
						}
					}
					else if(valid >= 30 * (nowline + 1)){	// 折り返し
						body.GetComponent<GUIText>().text += '\n';
						bodyback.GetComponent<GUIText>().text += '\n';
						++ nowline;
					}
					
					if(sent[count] == '<'){		// タグ処理
						nowtag = String.Empty;
						if(!tagf){
							tagf = true;
							nowtag += sent[count] + "/";
						}
						else{
							tagf = false;
							nowtag += sent[count];
						}
						body.GetComponent<GUIText>().text += sent[count];
						count ++;
						while(sent[count] != '>'){
							body.GetComponent<GUIText>().text += sent[count];
							nowtag += sent[count];
							count ++;
						}
						if(0 < nowtag.IndexOf("=")){		// 引数ある
							nowtag = nowtag.Substring(0,nowtag.Length - (nowtag.Length - nowtag.IndexOf("=")));
						}
						body.GetComponent<GUIText>().text += sent[count];
						nowtag += sent[count];
						if(tagf){
							body.GetComponent<GUIText>().text += nowtag;
						}
						else{
							body.GetComponent<GUIText>().text = body.GetComponent<GUIText>().text.Substring(0,body.GetComponent<GUIText>().text.Length - nowtag.Length);
						}
						count ++;
					}
				}
				else{
					endf = true;
					break;
				}
				
				if(tagf){
					if(body.GetComponent<GUIText>().text[body.GetComponent<GUIText>().text.Length-1] == '\n'){
						body.GetComponent<GUIText>().text = body.GetComponent<GUIText>().text.Substring(0,body.GetComponent<GUIText>().text.Length- (nowtag.Length+1));
						body.GetComponent<GUIText>().text += '\n';
					}
					else{
						body.GetComponent<GUIText>().text = body.GetComponent<GUIText>().text.Substring(0,body.GetComponent<GUIText>().text.Length- nowtag.Length);
					}
				}
				
				valid ++;

				body.GetComponent<GUIText>().text += sent[count];
				bodyback.GetComponent<GUIText>().text += sent[count];
				
				if(tagf){
					body.GetComponent<GUIText>().text += nowtag;
				}
				
				count ++;
			}
		}
	}
	
	// 終わったやつ消す
	
	private void Next(){
		msgbox m = msgb.GetComponent("msgbox") as msgbox;
		if(m.endendf){// 終わったら
			Destroy(skip);
			Destroy(msgb);
			Destroy(nam);
			Destroy(namback);
			Destroy(body);
			Destroy(bodyback);
			for(int i = 0;i < 4;i ++){
				Destroy(tatie[i]);
			}
			helper.Play();
			Destroy(gameObject);
		}
		if(endf || (((Input.touchCount > 0 || Input.anyKey) && !renzokuf) && waitf)){
			renzokuf = true;
			body.GetComponent<GUIText>().text = String.Empty;
			bodyback.GetComponent<GUIText>().text = String.Empty;
			
			for(int count = 0;count < Input.touchCount;count ++){
				var t = Input.GetTouch(count);		// えらんだー
				
				if(skip.GetComponent<GUITexture>().HitTest(t.position)){
					endf = true;
				}
			}
			if(!endf){
				waitf = false;
			}
			else{
				nam.GetComponent<GUIText>().text = String.Empty;
				namback.GetComponent<GUIText>().text = String.Empty;
				m.endf = true;
			}
		}
		
		// 普通に終わるやつ
		
		if(Input.touchCount <= 0 && !Input.anyKey){
			renzokuf = false;
		}
	}
	
	// ファイル読込
	
	public IEnumerator LoadText(string pat){
		string txtBuffer = String.Empty;
		string textFileName = pat;
		string path = String.Empty;
		headf = true;
		
#if UNITY_ANDROID
		path = "jar:file://" + Application.dataPath + "!/assets/" + textFileName;
#endif
#if UNITY_IPHONE
			path = Application.dataPath + "" + textFileName;
#endif
		WWW www = new WWW(path);
		yield return www;
		System.IO.TextReader txtReader = new StringReader(www.text);
		www.Dispose();
		
		while((txtBuffer = txtReader.ReadLine()) != null) {
			sent += txtBuffer + '^';
			readf = true;
		}
	}
	
	// 顔
	
	private void ProcessPicture(){
		// fadeinout
		
		for(int i = 0;i < 4;i ++){
			if(usetatie[i]){			// 顔使う
				if(nam.GetComponent<GUIText>().text.CompareTo(tatiename[i]) == 0){		// しゃべってる	
					if(tatiecolor[i] < 0.5f){
						tatiecolor[i] += 0.05f;
					}
				}
				else{
					if(0.3f < tatiecolor[i]){
						tatiecolor[i] -= 0.05f;
					}
				}
				if(!endf){					// fade in
					if(tatiealpha[i] < 0.5f){
						tatiealpha[i] += 0.05f;
					}
				}
				else{
					if(tatiealpha[i] > 0){
						tatiealpha[i] -= 0.05f;
					}
				}
				tatie[i].GetComponent<GUITexture>().color = new Color(tatiecolor[i],tatiecolor[i],tatiecolor[i],tatiealpha[i]);
			}
			else{
				if(0.3f < tatiecolor[i]){
					tatiecolor[i] -= 0.05f;					
				}
				
				if(tatiealpha[i] > 0){				// 立ち絵消す
					dpic[i] = true;
					tatiealpha[i] -= 0.05f;
				}
				else{
					dpic[i] = false;
					tatiealpha[i] = 0;
				}
				tatie[i].GetComponent<GUITexture>().color = new Color(tatiecolor[i],tatiecolor[i],tatiecolor[i],tatiealpha[i]);
			}
		}
	}
	
	void Update(){
		if(setu){			// 最初から
			MakeText();
			ProcessPicture();
			Next();
		}
	}
	
	// 便利関数
	
	public void Add(string path){
		helper.Pause();
		scri = new script[1200];
		tagpos = new List<int>();
		sent = String.Empty;
		readf = false;
		headf = true;
		count = 0;
		msgb = null;
		nam = null;
		namback = null;
		body = null;
		bodyback = null;
		StartCoroutine("LoadText",path);
		dpic = new System.Collections.BitArray(4);
		
		skip = Instantiate(Resources.Load("text/skip")) as GameObject;
		msgb = Instantiate(Resources.Load("text/msg_msgbox")) as GameObject;
		nam = Instantiate(Resources.Load("text/msg_name")) as GameObject;
		namback = Instantiate(Resources.Load("text/msg_nameback")) as GameObject;
		body = Instantiate(Resources.Load("text/msg_sentence")) as GameObject;
		bodyback = Instantiate(Resources.Load("text/msg_sentenceback")) as GameObject;
		
		tatie[0] = Instantiate(Resources.Load("text/tatie1")) as GameObject;
		tatie[1] = Instantiate(Resources.Load("text/tatie2")) as GameObject;
		tatie[2] = Instantiate(Resources.Load("text/tatie3")) as GameObject;
		tatie[3] = Instantiate(Resources.Load("text/tatie4")) as GameObject;
		
		for(int i=0;i<4;i++){
			usetatie[i] = false;
			tatiecolor[i] = 0.3f;
			tatiealpha[i] = 0;
			tatiename[i] = String.Empty;
		}
		
		nam.GetComponent<GUIText>().text = String.Empty;
		namback.GetComponent<GUIText>().text = String.Empty;
		body.GetComponent<GUIText>().text = String.Empty;
		bodyback.GetComponent<GUIText>().text = String.Empty;
		setu = true;
	}
}
