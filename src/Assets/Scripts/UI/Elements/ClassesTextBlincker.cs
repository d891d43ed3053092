/*
 * Makes a caption blink by swapping its color between red and white every 0.4 seconds while the
 * component is enabled; OnEnable starts the loop and OnDisable stops it and clears the handle.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace CyreLor
{
	public class ClassesTextBlincker : MonoBehaviour
	{
		[SerializeField]
		private TextMeshProUGUI captionLabel;

		private Coroutine blinkerCoroutine;

		private void OnEnable()
		{
			if (base.gameObject.activeSelf)
			{
				blinkerCoroutine = StartCoroutine(blinker());
			}
		}

		private void OnDisable()
		{
			if (blinkerCoroutine != null)
			{
				StopCoroutine(blinkerCoroutine);
				blinkerCoroutine = null;
			}
		}

		private IEnumerator blinker()
		{
			while (true)
			{
				// Any color other than red becomes red, so the first tick turns a white label red.
				if (captionLabel.color == Color.red)
				{
					captionLabel.color = Color.white;
				}
				else
				{
					captionLabel.color = Color.red;
				}
				yield return new WaitForSeconds(0.4f);
			}
		}
	}
}
