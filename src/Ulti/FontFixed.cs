/*
 * Sizes the Text font from its rect each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ulti
{
	[RequireComponent(typeof(Text))]
	public class FontFixed : MonoBehaviour {

		[SerializeField] private int count = 25;

		void OnEnable()
		{
			float h = (transform as RectTransform).rect.height;
			float w = ((transform as RectTransform).rect.width) / count;
            // Width 250, count 25: w 10, h capped at 17.5, font 20.
            h = Mathf.Min(1.75f * w, h);
			GetComponent<Text>().fontSize = (int)Mathf.Sqrt(w*w + h*h);
		}

	}

}
