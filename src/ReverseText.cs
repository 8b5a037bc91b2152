/*
 * When Localization.isReverce is set, mirrors this element horizontally and swaps Left and Right
 * alignment on direct TextMeshProUGUI children not flagged right-to-left.
 */
using UnityEngine;
using TMPro;

[ExecuteInEditMode]
public class ReverseText : MonoBehaviour
{
	private static Vector3 reverceVector = new Vector3(-1f, 1f, 1f);

	private bool isReady;

	private void Update()
	{
		// Runs only once, in play mode or in the editor.
		if (isReady)
		{
			return;
		}
		if (Localization.isReverce)
		{
			GetComponent<RectTransform>().localScale = reverceVector;
			for (int i = 0; i < transform.childCount; i++)
			{
				TextMeshProUGUI childText = transform.GetChild(i).GetComponent<TextMeshProUGUI>();
				if (childText != null)
				{
					// The child's own -1 cancels the parent's flip, so its text reads forward
					// while its place is mirrored.
					childText.GetComponent<RectTransform>().localScale = reverceVector;
					if (!childText.isRightToLeftText)
					{
						if (childText.alignment == TextAlignmentOptions.Left)
						{
							childText.alignment = TextAlignmentOptions.Right;
						}
						else if (childText.alignment == TextAlignmentOptions.Right)
						{
							childText.alignment = TextAlignmentOptions.Left;
						}
					}
				}
			}
		}
		isReady = true;
	}
}
