/*
 * Tints a jointed part by the reaction forces on its HingeJoint2D components, and breaks the most
 * loaded joint once the total reaches breakforce. This runs only while the static showing flag and
 * WinCheck.start are both set. Clicking the part in DestroyParts destroy mode moves its children
 * to its parent and destroys it, and OnDestroy removes it from Test.parts.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Relative : MonoBehaviour
{
	public HingeJoint2D[] h;
	SpriteRenderer myS;
	float[] forces;
	float max; 
	float breakforce=2000;
	/// <summary>
	/// Holds the last reaction force for each of up to 15 joints.
	/// </summary>
	Vector2[] jointForce = new Vector2[15];
	public static bool showing=true;
	float press=0.1f;
	void Start ()
	{
		// Kept as a reciprocal so FixedUpdate multiplies: 2000 becomes 0.0005.
		breakforce=1/breakforce;
		h= GetComponents<HingeJoint2D>();
		myS = GetComponent<SpriteRenderer>();
	}
	public void editSp(bool isAdding){
		h= GetComponents<HingeJoint2D>();
	}
	void FixedUpdate(){
		if(showing && WinCheck.start){
			press=0;
			for (int i=0; i<h.Length; i++) {
				if(h[i] != null){
					jointForce[i] = h[i].GetReactionForce(Time.deltaTime);
					press+=Mathf.Abs(jointForce[i].y);
					press+=Mathf.Abs(jointForce[i].x);
				}
			}
			// press = sqrt(1 - total/2000), floored at 0. A total of 1500 gives sqrt(0.25) = 0.5,
			// so green and blue drop to 0.5; at 2000 or more the part turns pure red and a joint
			// breaks.
			press=1-press*breakforce;
			if(press<0){
				press=0;
			}
			press = Mathf.Sqrt(press);
			myS.color=new Color(1f, press, press);	
			if(press==0){
				forces = new float[h.Length];
				for (int i=0; i<h.Length; i++) {
					forces[i]=Mathf.Abs(jointForce[i].y)+Mathf.Abs(jointForce[i].x);
				}
				Instantiate(Camera.main.GetComponent<Game>().explosion,h[maxForce()].connectedBody.transform.position,Quaternion.identity);
				// DestroyImmediate removes the joint at once, so the GetComponents call below no
				// longer lists it.
				DestroyImmediate(h[maxForce()]);
				h= GetComponents<HingeJoint2D>();		
			}
		}
	}
	void OnMouseDown(){
		if(DestroyParts.instance.isDestroing){
			for(int i=0, cc=transform.childCount ; i<cc ; i++){
				// Child 0 is taken every time because each reparent shifts the rest down; the
				// count is read once before the loop.
				transform.GetChild(0).transform.parent=transform.parent;
			}
			Destroy(this.gameObject);
		}
	}
	void OnDestroy(){
		Test.parts.Remove(this.gameObject);
	}
	int maxForce ()
	{
		max = forces [0];
		int id = 0;
		for (int i = 0; i < forces.Length; i++) {
			if(forces[i]>max){
				max=forces[i];
				id=i;
			}
		}
		return id;
	}
}
