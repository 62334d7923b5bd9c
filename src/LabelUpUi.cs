/*
 * Once at startup, sets this object's MeshRenderer sorting order, then its sorting layer by name
 * if given, else by numeric ID.
 */
using UnityEngine;

public class LabelUpUi: MLabel {
	public int order=3;
	public int layer=3;
	public string layerNam=string.Empty;
	void Start () {
		GetComponent<MeshRenderer>().sortingOrder=order;
		// The name takes precedence; the layer field is used only when the name is empty.
		if(layerNam!=string.Empty){
			GetComponent<MeshRenderer>().sortingLayerName=layerNam;	
		}else{			
			GetComponent<MeshRenderer>().sortingLayerID=layer;
		}
	}
	void Update () {
	}
}
