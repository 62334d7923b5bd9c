/// <summary>
/// A level tile: a button with stars.
/// </summary>
public class MLevelButton : MButton
{
	/// <summary>
	/// Shows the children star1 to starN and hides the other stars.
	/// </summary>
	public void SetStars (int n) {
		for (int i = 1; transform.Find ("star" + i) != null; i++)
			transform.Find ("star" + i).GetComponent<UnityEngine.SpriteRenderer> ().enabled = i <= n;
	}
}
