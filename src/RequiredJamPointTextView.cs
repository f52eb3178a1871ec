/*
 * Writes a point count into the Text component of the child named JamPointText.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequiredJamPointTextView : MonoBehaviour
{
	public void UpdateText(int point)
	{
		transform.FindChild("JamPointText").GetComponent<Text>().text = point.ToString();
	}
}
