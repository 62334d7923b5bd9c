/*
 * Pause overlay. Creating it sets the static shown flag and MApplication pause, stops the two
 * click sounds, pauses all other MSound sounds and localizes the label. Resume and the back action
 * destroy the overlay and resume the sounds, and OnDestroy then clears shown and pause. Menu and
 * Replay load a scene instead, first setting MApplication.orthSize back to 3.6.
 */
using UnityEngine;

public class MPause : MScene
{
	public MUIComponent label;
	public MButton menuBtn;
	public MButton resumeBtn;
	public MButton replayBtn;
	public static bool shown=false;

	protected override void InitGui ()
	{
		base.InitGui ();
		shown=true;
		// The click sounds are stopped outright rather than paused with the rest.
		getSound("DownSnd").stop();
		getSound("UpSnd").stop();
		MSound.pauseAll();
		MApplication.instance.pause = true;
		menuBtn.onDown = delegate (MButton a) {
			getSound("DownSnd").play();			
		};
		
		menuBtn.onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			MApplication.orthSize=3.6f;
			Application.LoadLevel ("Levels");
		};
		resumeBtn.onDown = delegate (MButton a) {
			getSound("DownSnd").play();
		};
		
		resumeBtn.onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			// Unity defers Destroy to the end of the frame, so resumeAll still runs; OnDestroy
			// then clears the pause flag.
			Destroy(this.gameObject);
			MSound.resumeAll();
		};
		
		replayBtn.onDown = delegate (MButton a) {
			getSound("DownSnd").play();
		};
		
		replayBtn.onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			MApplication.orthSize=3.6f;
			Application.LoadLevel ("Game");
		};
		
		label.GetComponent<MLabel>().text = Localization.getText ("pause");
		
		// The label sits on the popup sorting layer, one order above the background.
		back.GetComponent<Renderer>().sortingLayerName = "popup";
		label.GetComponent<Renderer>().sortingLayerName = back.GetComponent<Renderer>().sortingLayerName;
		label.GetComponent<Renderer>().sortingOrder=back.GetComponent<Renderer>().sortingOrder + 1;
		menuBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		resumeBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		replayBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		this.GetComponent<BoxCollider2D>().size=new Vector2(30,30);
	}
	void OnDestroy(){
		shown=false;
		MApplication.instance.pause=false;
	}
	protected override void OnBackClick ()
	{
		base.OnBackClick ();
		MSound.resumeAll();
		Destroy(this.gameObject);
	}
}
