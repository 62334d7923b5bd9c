/*
 * End-of-level popup. Creating it pauses MApplication, sets the static shown flag and stops the
 * music and the engine sound. Menu and Resume load other scenes. Replay asks SaveLvl to restart
 * the level and destroys the popup. Pause, shown and music are restored in OnDestroy, but only
 * when the parent then reports a single child.
 */
using UnityEngine;

public class MFinish : MPopup
{
	public MLabel label;
	public MButton menuBtn;
	public MButton resumeBtn;
	public MButton replayBtn;
	public static bool shown=false;
	public SpriteRenderer[] cars;
	protected override void InitGui()
	{
		base.InitGui();
		// When the parent holds exactly two children, the child at index 1 is destroyed.
		if(transform.parent.childCount==2){
			Destroy(transform.parent.GetChild(1).gameObject);
		}
		MApplication.instance.pause=true;
		shown=true;
		GameObject.Find("Music").GetComponent<AudioSource>().Stop();
		getSound("engine").stop();
		menuBtn.onDown=delegate(MButton a) {
			getSound("DownSnd").play();
		};
		menuBtn.onClick=delegate(MButton a) {
			MApplication.orthSize=3.6f;
			getSound("UpSnd").play();
			Application.LoadLevel("Menu");
		};
		resumeBtn.onDown = delegate (MButton a) {
			getSound("DownSnd").play();
		};
		resumeBtn.onClick=delegate(MButton a) {
			MApplication.orthSize=3.6f;
			getSound("UpSnd").play();
			MApplication.instance.pause=false;
			int currentL = MApplication.instance.currentLevel;
			// Levels come in groups of 8 up to 40. A group end (8, 16, 24, 32) returns to Choose,
			// 40 returns to Levels, and any other level advances: level 7 loads Game as 8, and 16
			// loads Choose.
			if(currentL%8==0 && currentL!=40){
				Application.LoadLevel("Choose");
			}else if(currentL<40){
				MApplication.instance.currentLevel++;
				Application.LoadLevel("Game");
			}else{
				Application.LoadLevel("Levels");
			}
		};
		replayBtn.onDown = delegate (MButton a) {
			getSound("DownSnd").play();
		};
		
		replayBtn.onClick=delegate(MButton a) {
			getSound("UpSnd").play();
			SaveLvl.instance.restart();			
			Destroy(this.gameObject);
		};
		
		back.GetComponent<Renderer>().sortingLayerName = "popup";
		label.GetComponent<Renderer>().sortingLayerName = back.GetComponent<Renderer>().sortingLayerName;
		label.GetComponent<Renderer>().sortingOrder=back.GetComponent<Renderer>().sortingOrder + 1;
		menuBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		resumeBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		replayBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		this.GetComponent<BoxCollider2D>().size=new Vector2(30,30);
	}
	void OnDestroy(){
		// Pause and music are restored only when the parent then counts one child.
		if(transform.parent.childCount==1){
			shown=false;
			MApplication.instance.pause=false;
			GameObject.Find("Music").GetComponent<AudioSource>().Play();
		}
	}

}
