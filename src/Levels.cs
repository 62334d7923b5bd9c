/*
 * Level-select scene that builds a cols-by-raws grid of level buttons for the current group and
 * pages between screens. InitGui wires the back and arrow buttons, creates the buttons through
 * showBtns, and disables Left so paging starts from the first screen. Each button's level number
 * is its grid position plus group*cols*raws, so the static group selects which block of levels
 * appears. OnResize places the stored buttons into grid cells inside the view area.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Levels: MScene
{
    
                public static int group;
                public int choosen = 0;
     public Sprite lockLvl;
     public  GameObject tile;
    public int cols = 4;
    public int raws = 4;
    private float wid;
    private List<GameObject> btns;
	protected override void InitGui()
	{
	   base.InitGui();
	   wid = MApplication.instance.worldViewArea.width;
	    getButton("BackBtn").onClick = delegate(MButton a)
						{
							getSound("UpSnd").play();
							Application.LoadLevel("Choose");
						};
		getButton("BackBtn").onDown = delegate(MButton a)
						{
							getSound("DownSnd").play();
						};	
						
		
	   getButton("Right").onClick = delegate(MButton a)
						{
							getSound("UpSnd").play();
							changeBtns(false);
							
						};
		getButton("Right").onDown = delegate(MButton a)
						{
							getSound("DownSnd").play();
						};	
		getButton("Left").onClick = delegate(MButton a)
						{
							getSound("UpSnd").play();
							changeBtns(true);
						};
		getButton("Left").onDown = delegate(MButton a)
						{
							getSound("DownSnd").play();
						};	
		distribToLayer();
		showBtns();
		// Maps the static theme name to a starting number in steps of 8, from Retro 1 up to Jungle
		// 33. An unknown name leaves choosen at 0.
		switch(choose)
		{
		case "Retro":
		choosen = 1;
		break;
		case "Nature":
		choosen = 9;
		break;
		case "City":
		choosen = 17;
		break;
		case "Desert":
		choosen = 25;
		break;
		case "Jungle":
		choosen = 33;
		break;
		default:
		break;
		}
		getButton("Left").enable = false;
		
	}
	public static string choose = "Retro";
	 public static string car = "City";
	private float xPos;
	private void changeBtns(bool left)
	{
	  
	   // Moves each button by one view width, with the sign chosen by the direction. Buttons after
	   // index 3 move opposite to the first four. Afterward only the arrow for the opposite
	   // direction stays enabled.
	   float d = wid*(left ? 1:-1);
	  for(int i = 0; i <btns.Count;i++)
	   {
	       xPos = btns[i].transform.position.x;
	       btns[i].transform.position = new Vector3( xPos + (i > 3 ? d : -d), btns[i].transform.position.y, 0);
	   } 
	    getButton("Right").enable = left;
		getButton("Left").enable = !left;
		
	}
	
	void showBtns()
	{
	
	    btns = new List<GameObject>();
		float hSpace = getButton("BackBtn").height*1.1f;
		
		float width = MApplication.instance.worldViewArea.width/cols;
		
		 for (int i = 0; i < raws; i++)
	    {
		for (var j = 0; j < cols; j++)
		{
		   	
		  float colX = width*(j-cols/2+0.5f) * 0.8f;
		    
       GameObject ig = Instantiate( tile, new Vector3(colX + MApplication.instance.worldViewArea.width * i , 0,0), Quaternion.identity) as GameObject;
			MLevelButton iB = ig.GetComponent<MLevelButton>();
			// Level index example with cols 4, raws 4 and group 1: row 0, column 2 gives 0*4+2+16
			// = 18, which is shown as label 19.
			int stars = MApplication.instance.profile.getStars(i*cols+j + group*cols*raws);
			int openLevels = 5;
			 ig.GetComponent<CircleCollider2D >().radius = 1.5f;
			 iB.scaleX = iB.scaleY = iB.scaleY/(12.8f/wid*1.1f);
				 // Only the first five indices are open unless screenshotUnlock is set. Locked
				 // buttons lose their collider so they take no taps, and they get the lock sprite
				 // and a dark label.
				 if(i*cols+j + group*cols*raws < openLevels || MApplication.instance.screenshotUnlock)
			    {
				iB.SetStars(stars);
					
				iB.onClick = delegate(MButton target)
				{
					getSound("UpSnd").play();
					// The clicked button's position in btns plus 1 plus the group offset equals
					// its label number, because btns is filled in label order.
					MApplication.instance.currentLevel = btns.IndexOf(target.gameObject)+1+group*cols*raws;
					Application.LoadLevel("Game");
				};
				iB.onDown = delegate(MButton a)
			    {
			    getSound("DownSnd").play();			
			    };	
			    } else
			    {
			    ig.GetComponent<Collider2D>().enabled = false;
				iB.sprite = lockLvl;
				ig.transform.Find("Label").GetComponent<MLabel>().textColor = new Color(48.0f / 255, 52.0f / 255, 64.0f / 255);
			    }
			    MLabel label = ig.GetComponentInChildren<MLabel>();
			     label.text = ((i*cols+j+1+group*cols*raws)).ToString();
			  
			     btns.Add(ig);
			
			}//cols
			
		}//raws
		// The tile template is destroyed once all copies exist, so it cannot serve another build.
		Destroy(tile);
		
		
		
		
	}//method

	protected override  void OnResize()
	{
	
	    base.OnResize();
	  
		float hSpace = getButton("BackBtn").height*1.1f;
		
		float width = MApplication.instance.worldViewArea.width/cols;
	    // Each cell gets an equal share of the width and of the height below the back-button band.
	    // With cols 4, column 0 centers at x + width/2, one eighth of the view width from the left
	    // edge.
	    float height = (MApplication.instance.worldViewArea.height - hSpace)/raws;
	    	    
		 for (int i = 0; i < raws; i++)
		for (int j = 0; j < cols; j++)
		{
		        
			GameObject ig =  btns[i * cols + j];
			MButton iB = ig.GetComponent<MButton>();
		
			
			iB.x = MApplication.instance.worldViewArea.x + width*(j+0.5f);
			iB.y = MApplication.instance.worldViewArea.yMax - hSpace- height * (i + 0.5f); 
			  
		
		
		
		}
	  
	 
	}
    protected override void OnBackClick()
	{
		base.OnBackClick();
			Application.LoadLevel("Choose");
		
	}
}
