/*
 * Scene that does only base GUI setup; its static isBuilding flag and parts list outlive any
 * single instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Test : MScene
{

    public static bool isBuilding = false;


    public static List<GameObject> parts = new List<GameObject>();

    protected override void InitGui ()
    {
        base.InitGui();

    }

    
    
    
    
}//class
