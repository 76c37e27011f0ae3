using UnityEngine;

/// <summary>
/// A row of the title's stage list.
/// </summary>
public class Row : MonoBehaviour
{
	public void SetScale(float x, float y)
	{
		transform.localScale = new Vector2 (x, y);
	}
}
