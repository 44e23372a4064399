using System.Collections;
using CalveNor.Shared.Models;
using CalveNor.Shared.Views;
using UnityEngine;

namespace CalveNor.Shared.Loader
{
	[RequireComponent(typeof(LoaderCover))]
	internal abstract class LoaderView : MonoBehaviour
	{
		internal static LoaderView instance;

		[SerializeField]
		private protected GameObject loaderCover;

		[SerializeField]
		private protected CanvasGroup loaderCoverCanvasGroup;

		[SerializeField]
		private float fadeDuration;

		[SerializeField]
		private CoroutineQueueComponent coroutineQueueComponent;

		private protected abstract IEnumerator OpenAndWaitForConsentPopupCo();

		private protected abstract void InitializeTracking();

		private protected abstract void InitializeAdsManager();

		private protected abstract IEnumerator WaitForMainViewCo();

		private protected virtual void RegisterSingletons(Container container)
		{
		}

		private void Awake()
		{
		}

		private void OnDestroy()
		{
		}

		private void Start()
		{
		}

		private IEnumerator LoadCo()
		{
			yield break;
		}

		private IEnumerator InitializeFirebaseCo()
		{
			yield break;
		}

		private IEnumerator InitializeAdsCo()
		{
			yield break;
		}

		internal void FadeInCover()
		{
		}

		internal virtual IEnumerator FadeInCoverCo()
		{
			yield break;
		}

		internal void FadeOutCover()
		{
		}

		internal virtual IEnumerator FadeOutCoverCo()
		{
			yield break;
		}

		internal void ShowCover(bool visible)
		{
		}

		internal void LogTime(string checkpoint)
		{
		}
	}
}
