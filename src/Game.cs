/*
 * Sets up and runs one level of a physics driving game: InitGui loads the level and car prefabs
 * chosen by the current level and Levels settings, places the car at the start area, wires the
 * pause, replay and start buttons, and picks the background. The car and level parts wait until
 * the start button calls Journy, which hands them to physics and sets WinCheck.start. Complete
 * shows the finish popup and saves stars. Pause can come from the pause button, loss of focus, ad
 * events or the back key, and showPause ignores it while a pause or finish popup is already shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

public class Game : MScene
{

    public GameObject pause;
    public GameObject finish;
    public GameObject lvl;
    public GameObject car;
    public GameObject explosion;
    public Stack<GameObject> parts;
    public int n;
    public Sprite retro;
    public Sprite nature;
    public Sprite city;
    public Sprite desert;
    public Sprite jungle;
    public SpriteRenderer levelback;
    public SpriteRenderer flag;
    public GameObject z;

    public float max = 3.6f;
    public float min = 1.8f;

	public bool sortByLayer = true;
    public bool testL;
    public int testLvl = 1;
    bool invPause;

    protected override void InitGui()
    {
        base.InitGui();
        // Resets the time scale so the scene runs even if it was left at another value;
        // OnBackClick later tests for exactly 1.
        Time.timeScale = 1;
        // Stays false until Journy releases the car.
        WinCheck.start = false;

        
        parts = new Stack<GameObject>();

        getButton("PauseBtn").onDown = a => { getSound("DownSnd").play(); };
        getButton("PauseBtn").onClick = a =>
                                        {
                                            getSound("UpSnd").play();
                                            showPause();
                                        };

        getButton("Replay").onDown = a=> { getSound("DownSnd").play();};
        getButton("Replay").onClick = a =>
        {
            getSound("UpSnd").play();
            getSound("engine").stop();
            SaveLvl.instance.restart();
        };

        getButton("start").onDown = a => { getSound("DownSnd").play(); };
        getButton("start").onClick = a => {
                                              getSound("UpSnd").play();
                                              Journy();
                                              // The Replay button gets its collider and renderer
                                              // switched on only once the run has started.
                                              getButton("Replay").GetComponent<Collider2D>().enabled=getButton("Replay").GetComponent<Renderer>().enabled=true;
                                          };

       
        // The position is set on the loaded prefab before Instantiate further down, so the level
        // instance appears at the centre of the view.
        lvl = Resources.Load("component/lvl"+(testL?testLvl:MApplication.instance.currentLevel)) as GameObject;
        lvl.transform.position = new Vector3(MApplication.instance.worldViewArea.center.x,
                                  MApplication.instance.worldViewArea.center.y, -0.1f);

        //car for each lvl
	    if( Levels.car == "Retro" )
	    {
		    car = Resources.Load<GameObject>("component/RetroCar");
	    }
		    else if (Levels.car == "Nature")
		    {
				car = Resources.Load<GameObject>("component/Jipp");
		    }
			else if (Levels.car == "City")
		    {
				car = Resources.Load<GameObject>("component/Sedan");
			}
			else if (Levels.car == "Truck") 
		    {
				car = Resources.Load<GameObject>("component/Truck");
			}
        // If Levels.car matches none of the four names, car keeps whatever value it already had.
        z = Instantiate(car);
        
        SaveLvl.instance.car = z.transform.Find("Car").gameObject;

        //camera focus on car
        Scroll.instance.target = z.transform.Find("Car").gameObject.transform;

        GameObject level = Instantiate(lvl);
        flag = level.transform.Find("flag").GetComponent<SpriteRenderer>();
        flag.enabled = false;

        //camera borders
        Scroll.max = GameObject.Find("winArea").transform.position.x;
        Scroll.min = GameObject.Find("startArea").transform.position.x;

        //place a car on the start
        z.transform.position = new Vector3(Scroll.min,GameObject.Find("startArea").transform.position.y,0);
        
        //background
        if (Levels.choose == "Retro")
        {
            levelback.sprite = retro;
        }
        else if (Levels.choose == "City")
        {
            levelback.sprite = city;
        }
        else if (Levels.choose == "Nature")
        {
            levelback.sprite = nature;
        }
        else if (Levels.choose == "Desert")
        {
            levelback.sprite = desert;
        }
        else if (Levels.choose == "Jungle")
        {
            levelback.sprite = jungle;
        }

        if(sortByLayer)
        	distribToLayer();
        // Every child tagged GUI is drawn on the popup layer, and all but the one named kontur are
        // pushed back to order -2.
        foreach (Transform t in GetComponentsInChildren<Transform>())
        {
            if (t.tag=="GUI")
            {
                t.GetComponent<Renderer>().sortingLayerName = "popup";
                if (t.name != "kontur")
                {
                    t.GetComponent<Renderer>().sortingOrder = -2;
                }
            }
        }
        // After one second, tutorialCar raises the car body's mass to 10 if the tutorial is shown.
        Invoke("tutorialCar", 1f);

        // currentLevel is one-based, as the analytics name is: level 1 is reported as "Game/lvl1".
        AnalytiAll.EventManager.StartLevel("Game/lvl" + MApplication.instance.currentLevel, "classic");

        AMEvents.Ad.Banner.Click += showPause;
        AMEvents.Ad.Interstitial.Impression += showPause;

    }

    void tutorialCar()
    {
        if (Tutorial.shown)
        {
           z.transform.Find("Car").GetComponent<Rigidbody2D>().mass = 10; 
        }
    }

    /// <summary>
    /// Releases the run: the engine sound plays except for the City car, every part becomes dynamic
    /// with normal gravity, and every car body becomes dynamic.
    /// </summary>
    public void Journy()
    {
        //if not City
        if (Levels.car != "City")
        {
            GameObject.Find("engine").GetComponent<MSound>().play();
            
        }
        GameObject[] go = GameObject.FindGameObjectsWithTag("Parts");
        foreach (GameObject part in go)
        {
            part.GetComponent<Rigidbody2D>().isKinematic = false;
            part.GetComponent<Rigidbody2D>().gravityScale = 1;
        }

        GameObject[] goCar = GameObject.FindGameObjectsWithTag("Car");
        foreach (GameObject car in goCar)
        {
            car.GetComponent<Rigidbody2D>().isKinematic = false;
            // Set inside the loop, so it only becomes true when at least one object tagged Car
            // exists.
            WinCheck.start = true;
        }
        
    }

    void pausedByBanner()
    {
        // invPause keeps repeated calls from queuing more than one delayed showPause; showPause
        // clears it again.
        if (!invPause)
        {
            Invoke("showPause",0.1f);
        }
        invPause = true;
    }

    protected override void OnApplicationFocus(bool focusStatus)
    {
        base.OnApplicationFocus(focusStatus);

        if (!focusStatus)
            showPause();
    }
    GameObject p;
    /// <summary>
    /// Creates the pause popup under back, in front of it at z -1.2, and keeps it in p so
    /// OnBackClick can destroy it.
    /// </summary>
    void showPause()
    {
        if (MPause.shown || MFinish.shown)
            return;

        invPause = false;
        p = Instantiate(pause);
        p.transform.parent = back.transform;
        p.transform.localPosition = new Vector3(0, 0, -1.2f);
        p.transform.localScale = Vector3.one;
    }

    void showFinish(bool compl, int stars)
    {
        if (MFinish.shown)
        {
            return;
        }

        GameObject t = Instantiate(finish);
        MFinish mf = t.GetComponent<MFinish>();
        t.transform.parent = back.transform;
        t.transform.localPosition = new Vector3(0, 0, -1.2f);
        t.transform.localScale = Vector3.one;

        // On failure the resume slot is reused: replay moves to its position, menu and replay
        // share its height, resume is hidden and all three stars are hidden.
        if (!compl)
        {
            mf.cars[0].enabled = true;
            mf.replayBtn.transform.position = mf.resumeBtn.transform.position;
            float y = mf.resumeBtn.transform.position.y;
            mf.menuBtn.y = mf.replayBtn.y = y;
            mf.resumeBtn.gameObject.SetActive(false);
            
            for (int i = 1; i < 4; i++)
            {
                mf.transform.Find("star" + i).GetComponent<SpriteRenderer>().enabled = false;
            }
        }
        else
        {
            mf.cars[1].enabled = true;
            // Turns on the first child of star1 through star{stars}; with stars equal to 2 that is
            // star1 and star2, and 0 shows none.
            for (int i = 1; i < stars + 1; i++)
            {
                mf.transform.Find("star" + i).GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }

    public void Complete(bool complete, int stars)
    {
        showFinish(complete,stars);
        
        if (complete)
        {
            // Stars are stored by zero-based index, so level 3 is saved at index 2.
            MApplication.instance.profile.setStars(MApplication.instance.currentLevel - 1, stars);
        }
    }

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
        // Removing the handlers added in InitGui stops ad events from calling showPause on a
        // destroyed scene.
        AMEvents.Ad.Banner.Click -= showPause;
        AMEvents.Ad.Interstitial.Impression -= showPause;
	}

    protected override void OnBackClick()
    {
        base.OnBackClick();
        // While the game runs with no tutorial, back pauses; otherwise with no pause popup it
        // returns to the Levels scene, and with one it resumes sounds and closes the popup.
        if (Time.timeScale == 1 && !Tutorial.shown)
        {
            showPause();
        }
        else if (MPause.shown == false)
        {
            MApplication.orthSize = 3.6f;
            Application.LoadLevel("Levels");

        }
        else if (MPause.shown == true)
        {
            MSound.resumeAll();
            Destroy(p);
        }
    }

}
