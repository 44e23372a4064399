using System;
using System.Collections;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    public enum FailureReason
    {
        Unknown,
        Deferred
    }
    public static IStoreController controllerStore;
    public static IExtensionProvider controllerProvider;
    [Header("Inizializzazione")]
    public float delayInizializzazione;

    [Header("Impostazioni Prodotti")]
    [Reordable()]
    public ProdottoIAP[] listaProdotti;


    [ButtonInspector()]
    [SerializeField] private bool inspector_bottone_39;

    private Action callbackSuccessoAddizionale;
    private Action<FailureReason> callbackFallimento;

    #region Internal


    private void AggiungiProdottoAllaLista()
    {
        if (Application.isPlaying)
            return;
#if UNITY_EDITOR
        if (listaProdotti == null) return;
        string app = ObfuscatorAPI.App.Attiva.Descrizione;
        if (app != "")
        {
            ProdottoIAP tmp = new ProdottoIAP
            {
                IDStore = app,
                descrizione = $"{Application.productName} shop",
                tipoProdotto = ProductType.NonConsumable
            };
            ProdottoIAP[] tmp2 = listaProdotti;
            Array.Resize(ref tmp2, listaProdotti.Length + 1);
            tmp2[listaProdotti.Length] = tmp;
            listaProdotti = tmp2;
            return;
        }
        string idpubblicazione = ObfuscatorAPI.Account.Attivo.IDPubblicazione;
        if (idpubblicazione != "" && Application.identifier != idpubblicazione)
        {
            ProdottoIAP tmp = new ProdottoIAP
            {
                IDStore = idpubblicazione,
                descrizione = $"{Application.productName} shop",
                tipoProdotto = ProductType.NonConsumable
            };
            ProdottoIAP[] tmp2 = listaProdotti;
            Array.Resize(ref tmp2, listaProdotti.Length + 1);
            tmp2[listaProdotti.Length] = tmp;
            listaProdotti = tmp2;
            return;
        }
#endif
    }

    IEnumerator Start()
    {
        if (listaProdotti == null) yield break;
        if (listaProdotti.Length == 0) yield break;
        yield return new WaitForSeconds(delayInizializzazione);
        InternalInitializeAsync();
    }

    public void InizializzaIAP()
    {
        var modulo = StandardPurchasingModule.Instance();
        var configBuilder = ConfigurationBuilder.Instance(modulo);
        for (int i = 0; i < listaProdotti.Length; i++) //Aggiunta Prodotti nella configurazione Builder
        {
            if (listaProdotti[i].id != "")
                configBuilder.AddProduct(listaProdotti[i].id, listaProdotti[i].tipoProdotto);
        }
        UnityPurchasing.Initialize(this, configBuilder);
    }

    void InternalInitializeAsync()
    {
        if (IsInitialized())
            return;

        InizializzaIAP();
    }

    public bool IsInitialized()
    {
        return controllerStore != null && controllerProvider != null;
    }
    #endregion

    #region External

    public void Acquista(string idProdotto, Action callbackSuccessoAddizionale = null, Action<FailureReason> callbackFallimento = null)
    {
        if (IsInitialized())
        {
            Product prodotto = controllerStore.products.WithID(idProdotto);
            if (prodotto != null && prodotto.availableToPurchase)
            {
                if (callbackSuccessoAddizionale != null)
                    this.callbackSuccessoAddizionale = callbackSuccessoAddizionale;
                if (callbackFallimento != null)
                    this.callbackFallimento = callbackFallimento;
                controllerStore.InitiatePurchase(prodotto);
            }
            else
            {
                Utility.DiagnosticaDebug($"IAPManager: Acquisto {idProdotto} fallito! {(prodotto == null ? "Il prodotto specificato non è stato trovato" : "Il prodotto non è disponibile per essere acquistato")}");
            }
        }
        else
        {
            Utility.DiagnosticaDebug($"IAPManager: Acquisto di {idProdotto} fallito! L'IAP non è stato inizializzato correttamente!");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Utility.DiagnosticaDebug("RestorePurchases FAIL. Il sistema non è stato ancora inizializzato");
            return;
        }

        if (Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || Application.platform == UnityEngine.RuntimePlatform.OSXPlayer || Application.platform == UnityEngine.RuntimePlatform.tvOS)
        {
            //ios
            Utility.DiagnosticaDebug("RestorePurchases iniziato per IOS");
            var apple = controllerProvider.GetExtension<UnityEngine.Purchasing.IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Utility.DiagnosticaDebug("RestorePurchases continua.. restore = " + result);
            });
        }
        else
        {
            //Google play su android
            //NON ESISTE IN GOOGLE PLAY, le authorization vengono ottenute nel processPurchase
            Utility.DiagnosticaDebug("RestorePurchases FAIL. Non è mai stato supportato in Google Play. Il ristoro degli acquisti avviene mediante ValidateReceipt.");
        }
    }

    public string GetPrice(string idProdotto)
    {
        if (!IsInitialized())
            return "IAP non inizializzato";
        Product prodotto = controllerStore.products.WithID(idProdotto);
        if (prodotto != null && prodotto.availableToPurchase)
            return prodotto.metadata.localizedPriceString;
        return "Prodotto non trovato";
    }

    public ProdottoIAP PrendiProdotto(string idProdotto)
    {
        for (int i = 0; i < listaProdotti.Length; i++)
        {
            if (listaProdotti[i].id == idProdotto)
                return listaProdotti[i];
        }
        return null;
    }
    #endregion

    #region StoreListener

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void OnInitialized(IStoreController _controllerStore, IExtensionProvider _controllerEstensioni)
    {
        controllerStore = _controllerStore;
        controllerProvider = _controllerEstensioni;
        if (listaProdotti != null)
        {
            int j = 0;
            for (int i = 0; i < listaProdotti.Length; i++)
            {
                Product prodotto = controllerStore.products.WithID(listaProdotti[i].id);
                if (prodotto != null)
                {
                    listaProdotti[i].ottieniProdotto?.Invoke(prodotto);
                    j++;
                }
            }
            Utility.DiagnosticaDebug($"IAPManager: inizializzato ({j} prodotti)");
        }
        else
        {
            Utility.DiagnosticaDebug($"IAPManager: inizializzato ma è null ({0} prodotti)");
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void OnInitializeFailed(InitializationFailureReason errore)
    {
        switch (errore)
        {
            case InitializationFailureReason.AppNotKnown:
                Utility.DiagnosticaDebug($"IAPManager: Inizializzazione fallita! L'app è sconosciuta!\nFacilmente risolubile rendendone noto l'id su console dev");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Utility.DiagnosticaDebug($"IAPManager: Inizializzazione fallita! Quantità Prodotti Disponibili 0");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Utility.DiagnosticaDebug($"IAPManager: Inizializzazione fallita! Acquisti non disponibili");
                break;
            default:
                Utility.DiagnosticaDebug($"IAPManager: Inizializzazione fallita per motivi sconosciuti");
                break;
        }
    }

    private void OnGooglePlayDeferredPurchase(Product product)
    {
        callbackFallimento?.Invoke(FailureReason.Deferred);
        Utility.DiagnosticaDebug($"IAPManager: Acquisto del prodotto {product.definition.id}, differito");
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs acquisto)
    {
        Product prodotto = acquisto.purchasedProduct;
        Utility.DiagnosticaDebug($"IAPManager: Processo acquisto ID Prodotto? = {prodotto.definition.id}");
        for (int i = 0; i < listaProdotti.Length; i++)
        {
            string productID = listaProdotti[i].id;
            if (prodotto.definition.id == productID)
            {
                callbackSuccessoAddizionale?.Invoke();
                listaProdotti[i].callbackSuccesso?.Invoke();
                Utility.DiagnosticaDebug($"IAPManager: Acquisito {prodotto.definition.id}");
                return PurchaseProcessingResult.Complete;
            }
        }

        Utility.DiagnosticaDebug($"IAPManager: Acquisito {prodotto.definition.id} ma non è previsto dal codice.. (forse dimenticato nella lista?");
        return PurchaseProcessingResult.Pending;
    }



    [EditorBrowsable(EditorBrowsableState.Never)]
    public void OnPurchaseFailed(Product prodotto, PurchaseFailureReason errore)
    {
        switch (errore)
        {
            case PurchaseFailureReason.PurchasingUnavailable:
                {
                    Utility.DiagnosticaDebug($"IAPManager: L'acquisto di {prodotto.definition.id} non è disponibile");
                    break;
                }
            case PurchaseFailureReason.ExistingPurchasePending:
                {
                    Utility.DiagnosticaDebug($"IAPManager: L'acquisto di {prodotto.definition.id} è ancora pendente");
                    break;
                }
            case PurchaseFailureReason.ProductUnavailable:
                {
                    Utility.DiagnosticaDebug($"IAPManager: Il prodotto {prodotto.definition.id} non esiste");
                    break;
                }
            case PurchaseFailureReason.SignatureInvalid:
                {
                    Utility.DiagnosticaDebug($"IAPManager: Validazione dello store falsa");
                    break;
                }
            case PurchaseFailureReason.UserCancelled:
                {
                    Utility.DiagnosticaDebug($"IAPManager: Acquisto cancellato dall'utente");
                    break;
                }
            default:
                {
                    Utility.DiagnosticaDebug($"IAPManager: Acquisto di {prodotto.definition.id} non completato per qualche motivo non prevedibile (no connessione o account blocked)");
                    break;
                }
        }
    }
    #endregion
}
