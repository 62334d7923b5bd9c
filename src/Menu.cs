/*
 * Main-menu scene. InitGui wires the Settings and Play buttons, each of which plays a press sound
 * on down and a release sound before loading its scene.
 */
using UnityEngine;


public class Menu: MScene
{
	public GameObject Logo;
	
	protected override void InitGui()
	{
	
		base.InitGui();
		
		getButton("SettingsBtn").onClick = delegate(MButton a)
						{
							getSound("UpSnd").play();
							Application.LoadLevel("Settings");
						};
		getButton("SettingsBtn").onDown = delegate(MButton a)
						{
							getSound("DownSnd").play();
						};
				getButton("PlayBtn").onClick = delegate(MButton a)
						{
							getSound("UpSnd").play();
							Application.LoadLevel("Choose");
						};
		getButton("PlayBtn").onDown = delegate(MButton a)
						{
							getSound("DownSnd").play();
						};
		distribToLayer();

    }

 

	/// <summary>
	/// Back from the main menu quits the application instead of loading another scene.
	/// </summary>
	protected override void OnBackClick()
	{
		base.OnBackClick();
		Application.Quit();
	}
}//class
