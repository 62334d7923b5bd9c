using UnityEngine;

/// <summary>
/// A text part, kept on the object's TextMesh.
/// </summary>
public class MLabel : MUIComponent
{
	public string text {
		get { return GetComponent<TextMesh> ().text; }
		set { GetComponent<TextMesh> ().text = value; }
	}

	public Color textColor {
		get { return GetComponent<TextMesh> ().color; }
		set { GetComponent<TextMesh> ().color = value; }
	}
}
