/*
 * Settings scene that keeps the sound and music toggle buttons, the volume sliders, the MSound and
 * MMusic volumes and the stored profile volumes in step. Toggle buttons mute or restore, and
 * sliders set the volume directly. Each change updates the live volume, the saved profile value
 * and the button sprite together.
 */
using UnityEngine;


public class Settings: MScene
{

	    public GameObject Title;
    /// <summary>
    /// Sprites by index: 0 and 1 are sound off and on, and 2 and 3 are music off and on.
    /// </summary>
    public Sprite[] btns;
	protected override void InitGui()
	{
	
	
		base.InitGui();
		MButton sbtn = getButton("SoundBtn");
		MButton mbtn = getButton("MusicBtn");
		MSlider mslider = getSlider("MusicSlider");
		MSlider sslider = getSlider("SoundSlider");
				
	    sbtn.sprite = MSound.volume == 0 ? btns[0] : btns[1];
		
	    mbtn.sprite = MMusic.volume == 0 ? btns[2] : btns[3];
		
		// A zero volume is shown as a slider value of 0.005 rather than 0.
		mslider.value =  MMusic.volume == 0 ? 0.005f : MMusic.volume;
		sslider.value = MSound.volume == 0 ? 0.005f : MSound.volume;
		// Before muting, the current nonzero volume is saved to soundVolumeOld, and when already
		// muted that saved value is restored. For example, at 0.7 a click stores 0.7 and sets 0,
		// and the next click sets 0.7 again.
		sbtn.onClick = delegate(MButton a)
						{
					    if(MSound.volume > 0)
					    {
						MApplication.instance.profile.soundVolumeOld = MSound.volume;
					    }
					    float  vol = MSound.volume == 0 ? MApplication.instance.profile.soundVolumeOld : 0;
					    MApplication.instance.profile.soundVolume = vol;
					    MSound.volume = vol;
					    sbtn.sprite = MSound.volume == 0 ? btns[0]: btns[1];
					  sslider.value = MSound.volume == 0.0f ? 0.005f : MSound.volume;
							getSound("UpSnd").play();
						};
		sbtn.onDown = delegate(MButton a)
						{
							getSound("DownSnd").play();
						};
				mbtn.onClick = delegate(MButton a)
						{
					    if(MMusic.volume > 0)
					    {
						MApplication.instance.profile.musicVolumeOld = MMusic.volume;
					    }
					    float  vol = MMusic.volume == 0 ? MApplication.instance.profile.musicVolumeOld : 0;
					    MApplication.instance.profile.musicVolume = vol;
					    MMusic.volume = vol;
				 	    mbtn.sprite = MMusic.volume == 0 ? btns[2] : btns[3];
				 	    mslider.value = MMusic.volume == 0.0f ? 0.005f : MMusic.volume;
							getSound("UpSnd").play();
						};
		mbtn.onDown = delegate(MButton a)
						{
							getSound("DownSnd").play();
						};
						
		getButton("BackBtn").onClick = delegate(MButton a)
						{
							getSound("UpSnd").play();
							Application.LoadLevel("Menu");
						};
		getButton("BackBtn").onDown = delegate(MButton a)
						{
							getSound("DownSnd").play();
						};	
						
		mslider.onUpdate = delegate(MSlider a)
						{
					
				    // Slider values below 0.005 count as silence, so the music sprite switches to
				    // off.
				    float val = mslider.value < 0.005f ? 0 : mslider.value;
					
					MApplication.instance.profile.musicVolume = val;
					MMusic.volume = val;
				 	mbtn.sprite = MMusic.volume == 0 ? btns[2] : btns[3];
						
						
						
						};
		sslider.onUpdate = delegate(MSlider a)
						{
					
				    float val = sslider.value < 0.005f ? 0 : sslider.value;
					
					MApplication.instance.profile.soundVolume = val;
					MSound.volume = val;
				 	sbtn.sprite = MSound.volume == 0 ? btns[0] : btns[1];
					
						
						
						};
		
		Title.GetComponent<MLabel>().text = Localization.getText("setting");
	}
	protected override void OnBackClick()
	{
		base.OnBackClick();
			Application.LoadLevel("Menu");
		
	}
}
