/*
 * Runs the app's startup sequence on a MonoBehaviour that registers itself as a static instance. A
 * single coroutine shows the cover, builds a dependency container, waits for Firebase and remote
 * config, then runs the consent, tracking and ads steps that subclasses supply. It then starts the
 * scene loader, marks itself initialized and waits for the main view. The cover is shown, hidden
 * and faded through its GameObject and CanvasGroup alpha.
 */
using System.Collections;
using CalveNor.Shared.Models;
using Firebase;
using CalveNor.Shared.Views;
using UnityEngine;

namespace CalveNor.Shared.Loader
{
	[RequireComponent(typeof(LoaderCover))]
	internal abstract class LoaderView : MonoBehaviour
	{
		/// <summary>
		/// Cleared in OnDestroy only if it still points to this object, so destroying an older
		/// loader does not wipe a newer one.
		/// </summary>
		internal static LoaderView instance;

		[SerializeField]
		private protected GameObject loaderCover;

		[SerializeField]
		private protected CanvasGroup loaderCoverCanvasGroup;

		[SerializeField]
		private float fadeDuration;

		[SerializeField]
		private CoroutineQueueComponent coroutineQueueComponent;

		/// <summary>
		/// True from the start of a fade until its full duration has passed in real time.
		/// </summary>
		internal bool isFading;

		/// <summary>
		/// Il caricamento (firebase, consenso, tracking, pubblicità) è finito
		/// </summary>
		internal bool isInitialized;

		/// <summary>
		/// Larghezza di riferimento dello schermo (metà della larghezza del layout)
		/// </summary>
		internal const float appScreenWidth = 540f;

		/// <summary>
		/// Seconds handed to WaitForInitializedCo.
		/// </summary>
		private const float REMOTE_CONFIG_TIMEOUT = 5f;

		private protected Container container;

		private protected abstract IEnumerator OpenAndWaitForConsentPopupCo();

		private protected abstract void InitializeTracking();

		private protected abstract void InitializeAdsManager();

		private protected abstract IEnumerator WaitForMainViewCo();

		private protected virtual void RegisterSingletons(Container container)
		{
			// The lambda reads User.instance when the container calls it, not at registration.
			container.RegisterDynamicSingleton<User>(container => User.instance);
		}

		private void Awake()
		{
			instance = this;
		}

		private void OnDestroy()
		{
			if (instance == this) instance = null;
		}

		private void Start()
		{
			StartCoroutine(LoadCo());
		}

		private IEnumerator LoadCo()
		{
			LogTime("start");
			ShowCover(true);

			container = new Container();
			// The container must be filled here, because InitializeFirebaseCo resolves
			// RemoteConfigBase from it.
			RegisterSingletons(container);

			yield return InitializeFirebaseCo();
			LogTime("firebase");

			yield return OpenAndWaitForConsentPopupCo();
			LogTime("consent");

			InitializeTracking();
			LogTime("tracking");

			yield return InitializeAdsCo();
			LogTime("ads");

			// Without a SceneLoader, startup still completes and sets isInitialized.
			if (SceneLoader.instance != null)
			{
				SceneLoader.instance.Initialize();
				SceneLoader.instance.Load();
			}

			// Set before the main view wait, so it is already true while that wait runs.
			isInitialized = true;

			yield return WaitForMainViewCo();
			LogTime("main view");
		}

		private IEnumerator InitializeFirebaseCo()
		{
			var dipendenze = FirebaseApp.CheckAndFixDependenciesAsync();
			// Waits only for the task to complete; its result is not checked.
			yield return new WaitUntil(() => dipendenze.IsCompleted);

			var remoteConfig = container.Get<RemoteConfigBase>();
			if (remoteConfig != null)
			{
				remoteConfig.Initialize();
				yield return remoteConfig.WaitForInitializedCo(REMOTE_CONFIG_TIMEOUT);
			}
		}

		private IEnumerator InitializeAdsCo()
		{
			InitializeAdsManager();
			// Yields one frame after the ads manager is initialized.
			yield return null;
		}

		internal void FadeInCover()
		{
			StartCoroutine(FadeInCoverCo());
		}

		internal virtual IEnumerator FadeInCoverCo()
		{
			isFading = true;
			ShowCover(true);
			// ShowCover sets alpha to 1, so it is reset to 0 for the fade to start from
			// transparent.
			loaderCoverCanvasGroup.alpha = 0;
			LeanTween.alphaCanvas(loaderCoverCanvasGroup, 1, fadeDuration);
			yield return new WaitForSecondsRealtime(fadeDuration);
			isFading = false;
		}

		internal void FadeOutCover()
		{
			StartCoroutine(FadeOutCoverCo());
		}

		internal virtual IEnumerator FadeOutCoverCo()
		{
			isFading = true;
			LeanTween.alphaCanvas(loaderCoverCanvasGroup, 0, fadeDuration);
			yield return new WaitForSecondsRealtime(fadeDuration);
			// The cover is deactivated only after the fade has finished.
			ShowCover(false);
			isFading = false;
		}

		internal void ShowCover(bool visible)
		{
			loaderCover.SetActive(visible);
			loaderCoverCanvasGroup.alpha = visible ? 1 : 0;
		}

		/// <summary>
		/// Mostra la copertura mentre si caricano le scene
		/// </summary>
		internal void LoadPresentationView()
		{
			ShowCover(true);
		}

		/// <summary>
		/// Le scene iniziali sono caricate e il caricamento è finito: l'app parte
		/// </summary>
		internal void Play()
		{
			FadeOutCover();
		}

		internal void AllScenesLoaded()
		{
			LogTime("all scenes loaded");
		}

		internal void DisattivaLoading()
		{
			// Unlike ShowCover(false), this leaves the alpha as it is.
			loaderCover.SetActive(false);
		}

		internal void LogTime(string checkpoint)
		{
			// For example, "[LOAD] firebase at 3.27s".
			Debug.Log("[LOAD] " + checkpoint + " at " + Time.realtimeSinceStartup.ToString("0.00") + "s");
		}
	}
}
