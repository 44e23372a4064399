/*
 * Shows a titled web view for the privacy policy or the terms. Each Initialize method sets the URL
 * and the translated title and creates a new WebViewHelper. ShowWebView opens that helper inside
 * contentRectTransform, and Chiudi closes the base menu and then the helper. An Initialize method
 * must run before ShowWebView or Chiudi, because webViewHelper is null until then.
 */
using UnityEngine;
using CalveNor.Shared.Views;
using TMPro;

namespace CalveNor.TalviDex.Menus
{
    public class MenuWebView : MenuInterfaccia
    {
        [SerializeField] private protected TMP_Text titleText;
        [SerializeField] private Traduzione_UI titleL10nUI;
        [SerializeField] private RectTransform contentRectTransform;
        public StringaTradotta privacyPolicyL10n;
        public StringaTradotta termsL10n;

        private string url;
        private WebViewHelper webViewHelper;

        internal void Awake()
        {
            titleText.text = titleL10nUI.PrimaLettera(titleText.text);
        }

        internal void ShowWebView()
        {
            webViewHelper.OpenWebView(contentRectTransform, url);
        }

        public override void Chiudi()
        {
            base.Chiudi();
            webViewHelper.Close();
        }

        internal void InitializePrivacyPolicy()
        {
            url = "https://www.studio.example/privacy/";
            titleText.text = titleL10nUI.PrimaLettera(privacyPolicyL10n.GetStringaTradotta());
            webViewHelper = new WebViewHelper();
        }

        internal void InitializeTerms()
        {
            url = "https://www.studio.example/terms/";
            titleText.text = titleL10nUI.PrimaLettera(termsL10n.GetStringaTradotta());
            webViewHelper = new WebViewHelper();
        }
    }
}
