// Stand-in for DOTween: the one tween the game uses, a CanvasGroup alpha fade over game time.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static void DOFade(this CanvasGroup target, float endValue, float duration)
		{
			target.gameObject.AddComponent<CanvasGroupFade>().Begin(target, endValue, duration);
		}
	}

	/// <summary>
	/// Runs one DOFade in Update and removes itself at the end value.
	/// </summary>
	internal class CanvasGroupFade : MonoBehaviour
	{
		private CanvasGroup group;
		private float from;
		private float to;
		private float duration;
		private float elapsed;

		public void Begin(CanvasGroup group, float endValue, float duration)
		{
			this.group = group;
			from = group.alpha;
			to = endValue;
			this.duration = duration;
		}

		private void Update()
		{
			elapsed += Time.deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			group.alpha = from + (to - from) * t;
			if (t >= 1f)
			{
				Destroy(this);
			}
		}
	}
}
