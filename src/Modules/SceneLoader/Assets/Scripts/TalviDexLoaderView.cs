using System.Collections;
using CalveNor.Shared.Loader;
using CalveNor.Shared.Models;
using CalveNor.Shared.Utils;
using CalveNor.Shared.Tracking;
using CalveNor.Shared.Login;
using CalveNor.Shared.Tracking.Analytics;
using CalveNor.Shared.Views;
using UnityEngine;
using CalveNor.TalviDex.Menus;
using CalveNor.TalviDex.Models;
using CalveNor.Shared.Tracking.AdsLogger;
using CalveNor.Shared.Runner;
using CalveNor.Shared.LorrariaBlu;
using CalveNor.Shared.Maintenance;
using CalveNor.Shared.ABTests;
using CalveNor.Shared.FirebaseInitializer;
using CalveNor.TalviDex.Trackings;

namespace CalveNor.TalviDex.Loader
{
	internal class TalviDexLoaderView : LorrariaBluLoaderView
	{
		[SerializeField] MenuStart menuStart;
		[SerializeField] MenuWebView menuWebView;
		private LeanScriptControllerv2 leanscriptControllerv2;

		private protected override void RegisterSingletons(Container container)
		{
			base.RegisterSingletons(container);
			container.RegisterDynamicSingleton<RatingManager>(container => RatingManager.instance);
			container.RegisterDynamicSingleton<ConsentInfo>(container => ConsentInfo.instance);
			container.RegisterDynamicSingleton<VisibilityManager>(container => new VisibilityManager());
			container.RegisterDynamicSingleton<ChallangeManager>(container => new ChallangeManager());
			container.RegisterDynamicSingleton<RemoteConfigBase>(container => new RemoteConfigModel());
		}

		private protected override IEnumerator OpenAndWaitForConsentPopupCo()
		{
			yield return ConsentInfo.instance.AskCo();
			yield return new WaitForSeconds(1);
		}

		private protected override void InitializeTracking()
		{
			TrackingManager.Add(DummyAdsful.Create(), DummyAdoreMobile.Create(), GoogleAnalytics.Create(), DummyAppsFlyerTracking.Create(), DummyTikTak.Create());
			TrackingManager.Add(new TalviDexLogstashTracking());
			TrackingManager.Add(new string[] { 
				"ASGard" });
			StartCoroutine(TrackStartConsentCo());
		}

		private protected override void InitializeAdsManager()
		{
			#if JF_MONETIZATION
				var admobManager = GameObject.Find("AdmobManager");
				if (admobManager != null)
				{
					container.RegisterDynamicSingleton<AdmobInterstitials>(container => admobManager.GetComponent<AdmobInterstitials>());
					container.RegisterDynamicSingleton<AdmobRewardedVideos>(container => admobManager.GetComponentInChildren<AdmobRewardedVideos>());
				}

			container.RegisterDynamicSingleton<AdsManager>(container => new AdsManager());
			#endif
			container.RegisterDynamicSingleton<MaintenanceManager>(container => new MaintenanceManager());
			container.RegisterDynamicSingleton<FireBaseADSCore>(container => new FireBaseADSCore());
			container.RegisterDynamicSingleton<ABTestManager>(container => new ABTestManager());
			leanscriptControllerv2 = gameObject.GetComponent<LeanScriptControllerv2>();
			if (leanscriptControllerv2 == null)
			{
				leanscriptControllerv2 = gameObject.AddComponent<LeanScriptControllerv2>();
			}
		}

		private protected override IEnumerator WaitForMainViewCo()
		{
			while (menuStart == null) {
				menuStart = FindObjectOfType<MenuStart>();
				yield return null;
			}
			yield return Controller.Instance.InitializeCo();
			// una versione scaduta nel remote config: al posto del consenso c'è solo l'aggiornamento richiesto
			if (RemoteConfigModel.instance.isAppVersionExpired)
			{
				ControllerMenu.Instance.menuUpdateRequired.Open();
				yield break;
			}
			menuStart.Apri();
		}

		private IEnumerator TrackStartConsentCo()
		{
			var consentInfo = ServiceLocator.GetByType<ConsentInfo>();
			while (consentInfo.NecessityStatus == NecessityStatus.None)
				yield return null;
			string necessityStatusKey = "consent_necessity_" + StringUtils.ToSnakeCase(consentInfo.NecessityStatus.ToString());
			string statusKey = "consent_" + StringUtils.ToSnakeCase(consentInfo.Status.ToString());
			TrackingManager.Track(necessityStatusKey, statusKey);
		}

		public void OpenMenuWebViewPrivacyPolicy()
		{
			menuWebView.InitializePrivacyPolicy();
			menuWebView.ShowWebView();
		}

		public void OpenMenuWebViewTerms()
		{
			menuWebView.InitializeTerms();
			menuWebView.ShowWebView();
		}
	}
}
