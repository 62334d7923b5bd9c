/*
 * Runs a two-step pick screen: choosing a group (City, Nature, Retro, Desert, Jungle) hides the
 * tagged "level" buttons and reveals the "Car" buttons, and choosing a car loads nextScene. The
 * picks reach later scenes through the static Levels.choose, Levels.group and Levels.car fields.
 * carsShown decides where Back goes. On first launch the group step is skipped: Retro (group 0) is
 * forced, cars show at once, and a car pick goes straight to Game.
 */
using UnityEngine;

public class Choose : MScene
{
	public Sprite locked;
	private bool carsShown;
	/// <summary>
	/// Scene loaded after a car pick; InitGui switches it to "Game" on first launch so the level
	/// list is skipped.
	/// </summary>
	string nextScene = "Levels";
	protected override void InitGui ()
	{
		base.InitGui ();
		carsShown = false;
		if(MApplication.instance.profile.isFirstLaunch){
			nextScene="Game";
		}
		getButton ("BackBtn").onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			// With cars showing, Back reloads this scene; InitGui then sets carsShown back to
			// false and hides the cars, so the group step returns. On first launch InitGui would
			// show the cars again right away, so Back always goes to Menu.
			bool toMenu = !carsShown || MApplication.instance.profile.isFirstLaunch;
			if(toMenu){
				Application.LoadLevel("Menu");}
			else{
				Application.LoadLevel("Choose");}
		};
		getButton ("BackBtn").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		
		getButton ("City").onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			showCars();
			Levels.choose = "City";
			Levels.group=2;
		};
		getButton ("City").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		
		getButton ("Nature").onClick = delegate(MButton a) {
			getSound("UpSnd").play();	
			showCars();
			Levels.group=1;
			Levels.choose = "Nature";
		};
		getButton ("Nature").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		
		getButton ("Retro").onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			showCars();
			Levels.group=0;
			Levels.choose = "Retro";
		};
		getButton ("Retro").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		getButton ("Desert").onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			showCars();
			Levels.group=3;
			Levels.choose = "Desert";
		};
		getButton ("Desert").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		getButton ("Jungle").onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			// Jungle is the only group that also stops all music before showing cars.
			MMusic.stopAll();
			showCars();
			Levels.group=4;
			Levels.choose = "Jungle";
		};
		getButton ("Jungle").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		
		getButton ("CityCar").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		getButton ("CityCar").onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			Levels.car="City";
			Application.LoadLevel(nextScene);
		};
		
		getButton ("NatureCar").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		
		getButton ("NatureCar").onClick = delegate(MButton a) {
			getSound("UpSnd").play();	
			Levels.car="Nature";
			Application.LoadLevel(nextScene);
		};
		
		getButton ("RetroCar").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		
		getButton ("RetroCar").onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			Levels.car="Retro";
			Application.LoadLevel(nextScene);
		};
		getButton ("TruckCar").onDown = delegate(MButton a) {
			getSound("DownSnd").play();
		};
		
		getButton ("TruckCar").onClick = delegate(MButton a) {
			getSound("UpSnd").play();
			Levels.car="Truck";
			Application.LoadLevel(nextScene);
		};
		// Car buttons start hidden, and only showCars makes them visible again.
		GameObject[] carsArray = GameObject.FindGameObjectsWithTag("Car");
		foreach(GameObject elem in carsArray){
			elem.GetComponent<MButton>().visible=false;
		}
		distribToLayer();
		// Done after all handlers are wired, so the forced Retro pick behaves like a click on
		// Retro, minus the sound.
		if(MApplication.instance.profile.isFirstLaunch){
			showCars();
			Levels.group=0;
			Levels.choose="Retro";
		}
	}
	public void showCars(){
		carsShown=true;
		GameObject[] levelArray = GameObject.FindGameObjectsWithTag(("level"));
		foreach(GameObject elem in levelArray){
			if(elem.GetComponent<MButton>()){
				elem.GetComponent<MButton>().visible=false;		}
		}
		GameObject[] carsArray = GameObject.FindGameObjectsWithTag("Car");
		foreach(GameObject elem in carsArray){
			if(elem.GetComponent<MButton>()){
				elem.GetComponent<MButton>().visible=true;
				for(int i=0; i<elem.transform.childCount; i++){
					// Besides the button, every child of each car button has its SpriteRenderer
					// enabled.
					elem.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled=true;}
			}
		}
	}
	protected override void OnBackClick ()
	{
		base.OnBackClick ();
		// Same routing as the BackBtn click handler, used for the back action that MScene
		// dispatches.
		bool toMenu = !carsShown || MApplication.instance.profile.isFirstLaunch;
		if(toMenu){
			Application.LoadLevel("Menu");}
		else{
			Application.LoadLevel("Choose");}
	}
}
