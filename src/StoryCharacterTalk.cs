/*
 * Each time the object is enabled, it pulses its scale up to 1.1 and back over 1.4 seconds.
 */
using DG.Tweening;
using UnityEngine;

internal class StoryCharacterTalk : MonoBehaviour
{
	private void OnEnable()
	{
		Sequence sequence = DOTween.Sequence();
		sequence
			.Append(transform.DOScale(1.1f,0.7f))
			.SetEase(Ease.OutBounce)
			.Append(transform.DOScale(1f,0.7f));

	}
}
