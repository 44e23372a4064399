/*
 * Declares shared enums, Serializable inspector data classes and service interfaces (ads, local
 * notifications, store, tracking, ad-mediation consent), grouped by namespace. Most types only
 * hold public fields or method signatures. PieceInfo is the only type with logic: from a list of
 * cell offsets it builds a bounding box in Estremi, and from that box it derives a bool grid and a
 * pivot. Unity serializes the public fields of these classes into scenes and assets, so renaming a
 * field loses the values already saved under its old name.
 */
using System;
using System.Collections.Generic;

// ReSharper disable InconsistentNaming

#region Enumerativi.cs

public enum Mese
{
    /// <summary>
    /// Starting at 1 numbers the months 1 to 12, so a month number such as DateTime.Month can be
    /// cast straight to Mese. For example, (Mese)3 is Marzo and Dicembre is 12.
    /// </summary>
    Gennaio=1,
    Febbraio, 
    Marzo, 
    Aprile, 
    Maggio, 
    Giugno, 
    Luglio, 
    Agosto, 
    Settembre, 
    Ottobre, 
    Novembre, 
    Dicembre
}

/// <summary>
/// The members have implicit values 0 and 1, so Orario is the default of an uninitialized field.
/// </summary>
public enum SensoRotazione{Orario, Antiorario}

/// <summary>
/// Nessuno is 0, so a field that is never assigned means no difficulty adjustment.
/// </summary>
public enum TipoCalcoloDifficolta{Nessuno, Elastico, Casuale}

public enum TipoCollisore{RacchettaNord, RacchettaSud, Tavolo}

/// <summary>
/// If these values are stored in assets, they are saved as numbers, so inserting a member anywhere
/// but the end shifts every later curve choice.
/// </summary>
public enum TipoCurvaAnimazione{Lineare, LineareInversa, Smooth, Esponenziale, Logaritmica, LogaritmicaInversa, BackOut, BackIn, Pulse}

public enum TipoImpatto{Direzione, Radiale, RadialePiccolo}

public enum TipoMenu{GiocoSelezionato, Opzioni, Other, ScrollView, SelettoreDifficolta, Suggerimento}

public enum TipoPercorsoSalvataggio{Automatico, Portable, Manuale}

public enum TipoPosizioneRandom{InsideBox, InsideSphere, OnSphere}

public enum TipoSnap{Snap, Floor, Ceil, Round}

/// <summary>
/// Nessuno comes last, not first, so a default field value selects Update rather than no update.
/// </summary>
public enum TipoUpdate{Update, LateUpdate, FixedUpdate, Nessuno}

#endregion Enumerativi.cs

#region Others.cs

 /// <summary>
 /// Serializable lets Unity show and store the center and radius inline wherever a Sfera field
 /// appears.
 /// </summary>
 [Serializable]
 public class Sfera {
     public UnityEngine.Vector3 origineSfera;
     public float raggioSfera;
 }

#endregion Others.cs

#region Classi.cs

#region Database.cs

#region Uso*.cs

/// <summary>
/// One entry pairs a SystemLanguage with its text, so a list of these gives one string per
/// language. TextArea makes the inspector field multi-line.
/// </summary>
[Serializable]
public class Traduzione
{
    public UnityEngine.SystemLanguage lingua;
    [UnityEngine.TextArea] public string testo;
    public int resize;
}

#endregion Uso*.cs

#endregion Database.cs

#region IAP.cs

/// <summary>
/// Inspector description of a store product; id is the key the purchasing system uses to match this
/// entry with the store's product.
/// </summary>
[Serializable]
public class ProdottoIAP
{
    public string id;
    /// <summary>
    /// Uses Unity Purchasing's ProductType (consumable, non-consumable or subscription), which
    /// decides whether the item can be bought again.
    /// </summary>
    public UnityEngine.Purchasing.ProductType tipoProdotto;
    /// <summary>
    /// Prezzo stimato (calcolato in base al tasso di cambio medio in USD).
    /// </summary>
    [UnityEngine.Tooltip("Prezzo stimato (calcolato in base al tasso di cambio medio in USD).")]
    public string prezzo;
    /// <summary>
    /// Tale evento viene scatenato al termine dell'acquisto.
    /// </summary>
    [UnityEngine.Tooltip("Tale evento viene scatenato al termine dell'acquisto.")]
    public UnityEngine.Events.UnityEvent callbackSuccesso;
    /// <summary>
    /// Tale evento viene scatenato quando lo store, inizializzato, restituisce il prodotto (prezzo reale, disponibilità).
    /// </summary>
    [UnityEngine.Tooltip("Tale evento viene scatenato quando lo store, inizializzato, restituisce il prodotto.")]
    public UnityEngine.Events.UnityEvent<UnityEngine.Purchasing.Product> ottieniProdotto;
}

#endregion IAP.cs

#endregion Classi.cs

#region MopubSDK

#region MoPub.cs
namespace GoogleMobileAds.Common.Mediation.Fyber
{
    /// <summary>
    /// Consent setters for one ad mediation network; a platform-specific client implements them.
    /// </summary>
    public interface IFyberClient
    {
        void SetGDPRConsent(bool consent);
        void SetGDPRConsentString(string consentString);
        void ClearGDPRConsentData();
    }
}
#endregion MoPub.cs

#region IronSource.cs
namespace GoogleMobileAds.Common.Mediation.IronSource
{
    /// <summary>
    /// Exposes only a boolean consent setter, with no string form or clear operation.
    /// </summary>
    public interface IIronSourceClient
    {
        void SetConsent(bool consent);
    }
}
#endregion IronSource.cs

#region UnityAds.cs
namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    /// <summary>
    /// Takes consent as a boolean that is handed on as metadata.
    /// </summary>
    public interface IUnityAdsClient
    {
        void SetGDPRConsentMetaData(bool consent);
    }
}
#endregion UnityAds.cs

#region AdColonyAppOptionsClient.cs
namespace GoogleMobileAds.Common.Mediation.AdColony
{
    /// <summary>
    /// Each setter has a matching getter, so a value set here can be read back.
    /// </summary>
    public interface IAdColonyAppOptionsClient
    {
        /// <summary>
        /// Called to set the GDPR consent string.
        /// </summary>
        /// <param name="consentString">The GDPR consent string value.
        /// </param>
        void SetGDPRConsentString(string consentString);

        /// <summary>
        /// Called to set GDPR required or not.
        /// </summary>
        /// <param name="gdprRequired">The GDPR required Boolean.
        /// </param>
        void SetGDPRRequired(bool gdprRequired);

        /// <summary>
        /// Called to set the user ID.
        /// </summary>
        /// <param name="userId">The user ID value.
        /// </param>
        void SetUserId(string userId);

        /// <summary>
        /// Called to set test mode on or off.
        /// </summary>
        /// <param name="isTestMode">The test mode Boolean.
        /// </param>
        void SetTestMode(bool isTestMode);

        /// <summary>
        /// Called to get the GDPR consent string.
        /// </summary>
        /// <returns>The GDPR consent string.</returns>
        string GetGDPRConsentString();

        /// <summary>
        /// Called to get GDPR required or not.
        /// </summary>
        /// <returns><c>true</c>, if GDPR required or not. <c>false</c> otherwise.
        /// </returns>
        bool IsGDPRRequired();

        /// <summary>
        /// Called to get the user ID.
        /// </summary>
        /// <returns>The user ID.</returns>
        string GetUserId();

        /// <summary>
        /// Called to get test mode.
        /// </summary>
        /// <returns><c>true</c>, if test mode is on. <c>false</c> otherwise.
        /// </returns>
        bool IsTestMode();
    }
}
#endregion AdColonyAppOptionsClient.cs

#region AppLovinClient.cs
namespace GoogleMobileAds.Common.Mediation.AppLovin
{
    /// <summary>
    /// Initialize is declared next to the consent and age flags, so the order in which callers
    /// invoke them matters to implementations.
    /// </summary>
    public interface IAppLovinClient
    {
        /// <summary>
        /// Called to initialize the AppLovinSdk.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Called to set the user's consent flag.
        /// </summary>
        /// <param name="hasUserConsent">The user's consent.
        /// </param>
        void SetHasUserConsent(bool hasUserConsent);

        /// <summary>
        /// Called to set the user's children flag.
        /// </summary>
        /// <param name="isAgeRestrictedUser">The user's children.
        /// </param>
        void SetIsAgeRestrictedUser(bool isAgeRestrictedUser);
    }
}
#endregion AppLovinClient.cs

#endregion MopubSDK

#region Shared

#region Ads

#region AdsLoaderWorkers

#region AdsLoaderWorker.cs
namespace CalveNor.Shared.Ads
{
    /// <summary>
    /// WillLoadAd lets a caller check before LoadAd is called; LoadAd returns a string whose
    /// meaning is left to implementations.
    /// </summary>
    public interface IAdsLoaderWorker
    {
        bool WillLoadAd();

        string LoadAd();
    }
}
#endregion AdsLoaderWorker.cs

#endregion AdsLoaderWorkers

#region IBanner.cs
namespace CalveNor.Shared.Ads
{
    /// <summary>
    /// Show, Destroy and IsActive all take the same placement string, so a banner is addressed by
    /// its placement name.
    /// </summary>
    internal interface IBanner
    {
        #region Proprietà

        /// <summary>
        /// Read-only flag that lets callers avoid a second request while a load is in progress.
        /// </summary>
        bool loading { get; }

        #endregion Proprietà

        #region Metodi

        void Show(string placement, Action<bool, float> callback);

        void Destroy(string placement);
        
        bool IsActive(String placement);

        #endregion Metodi
    }
}
#endregion IBanner.cs

#region IInterstitial.cs
namespace CalveNor.Shared.Ads
{
    /// <summary>
    /// Initialize is part of the contract, and IsReady answers per placement, so readiness can
    /// differ between placements.
    /// </summary>
    internal interface IInterstitial
    {
        #region Proprietà

        bool loading { get; }
        
        bool showing { get; }

        #endregion Proprietà

        #region Metodi

        void Initialize();
        
        /// <summary>
        /// The callback reports the result as a bool plus a string.
        /// </summary>
        void Show(string placement, Action<bool, string> callback);
        
        bool IsReady(string placement);

        #endregion Metodi
    }
}
#endregion IInterstitial.cs

#region IRewardedAd.cs
namespace CalveNor.Shared.Ads
{
    /// <summary>
    /// Same contract shape as IInterstitial, but kept as a separate type so rewarded and
    /// interstitial ads can be implemented independently.
    /// </summary>
    internal interface IRewardedAd
    {
        #region Proprietà

        bool loading { get; }
        
        bool showing { get; }

        #endregion Proprietà

        #region Metodi

        void Initialize();

        void Show(string placement, Action<bool,string> callback);
        
        bool IsReady(string placement);

        #endregion Metodi
    }
}
#endregion IRewardedAd.cs

#endregion Ads

#region Notifications

#region ILocalNotificationsService.cs

namespace CalveNor.Shared.Notifications
{
    /// <summary>
    /// permissionGranted can be read at any time, while AskForPermission starts the request.
    /// </summary>
    public interface ILocalNotificationsService
    {
        #region Proprietà

        bool permissionGranted { get; }

        #endregion Proprietà

        #region Metodi

        void AskForPermission();

        /// <summary>
        /// delaySeconds is the offset from now at which the notification should fire.
        /// </summary>
        void CreateNotification(NotificationDescriptor notificationDescriptor, string title, string text, int delaySeconds);

        /// <summary>
        /// Returns the descriptor for the game's entry, which callers compare against descriptors
        /// they created.
        /// </summary>
        NotificationDescriptor GetNotificationDescriptorOnEnterGame();

        void ClearAllNotifications();

        void CancelAllNotifications();

        #endregion Metodi
    }
}

#endregion ILocalNotificationsService.cs

#endregion Notifications

#region Store

#region IapService.cs

namespace CalveNor.Shared.Store
{
    /// <summary>
    /// Plain store product data: price is a decimal for exact amounts, while formattedPrice is the
    /// display text.
    /// </summary>
    public class IapProduct
    {
        public string id;
        public bool isConsumable;
        public string title;
        public string formattedPrice;
        public decimal price;
        public string currencyCode;
    }

    /// <summary>
    /// Unity's JsonUtility maps JSON keys to public fields by exact name, so the capital P in
    /// Payload must match the key in the receipt.
    /// </summary>
    [Serializable]
    public class ReceiptJson
    {
        public string Payload;
    }

    /// <summary>
    /// Holds the parsed Payload content: the json body and its signature.
    /// </summary>
    [Serializable]
    public class PayloadJson
    {
        public string json;
        public string signature;
    }

    /// <summary>
    /// Failure reasons for a purchase, kept internal to the assembly.
    /// </summary>
    internal enum IapFailure
    {
        Deferred,
        Other,
        PurchasingUnavailable,
        SignatureInvalid,
        UserCancelled
    }
}

#endregion IapService.cs

#endregion Store

#region Trackings

#region ITracking.cs

namespace CalveNor.Shared.Trackings
{
    public interface ITracking
    {
        #region Proprietà

        /// <summary>
        /// Property that an implementation sets to choose whether tracking runs in the
        /// broken-sandbox case.
        /// </summary>
        bool trackIfSandboxBroken { get; }

        #endregion Proprietà

        #region Metodi

        void Initialize();

        #endregion Metodi
    }
}

#endregion ITracking.cs

#endregion Trackings

#region Views

#region IReferencesUpdater.cs

namespace CalveNor.Shared.Views
{
    /// <summary>
    /// A single method that implementations use to refresh their held references on demand.
    /// </summary>
    public interface IReferencesUpdater
    {
        #region Metodi
    
        void UpdateReferences();
    
        #endregion Metodi
    }
}

#endregion IReferencesUpdater.cs

#endregion Views

#endregion Shared

#region TalviDex

#region Ads.cs
namespace CalveNor.TalviDex.Ads
{
    /// <summary>
    /// Placement keys for ads, each with one member; their names can serve as the placement strings
    /// the ad interfaces take.
    /// </summary>
    internal enum BannerPlacement
    {
        InGame,
    }

    internal enum InterstitialPlacement
    {
        GameFinished,
    }
    
    internal enum RewardedAdPlacement
    {
        PremiumGame,
    }
}
#endregion Ads.cs

#region BallHit

#region StateProbability.cs
namespace CalveNor.TalviDex.BallHit
{
    /// <summary>
    /// Serializable struct, so it is copied by value when assigned or read from a list.
    /// </summary>
    [Serializable]
    public struct StateProbability
    {
        public enum StateName
        {
            Idle,
            ShootOffAngle,
            Missing,
            ShootStraight
        }

        public StateName state;
        /// <summary>
        /// Range only limits the inspector slider to 0..1; values assigned in code are not clamped.
        /// </summary>
        [UnityEngine.Range(0, 1)] public float probabilityRange;
    }
}
#endregion StateProbability.cs

#endregion BallHit

#region BlockPuzzle

#region Grid.cs
namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// A grid layout given as a list of cells together with a difficulty.
    /// </summary>
    [Serializable]
    public class Grid
    {
        public List<UnityEngine.Vector2Int> configuration;
        public Difficolta difficulty;
    }

    [Serializable]
    public class PieceInfo
    {
        // Le caselle del pezzo: spostamenti dalla casella perno (0, 0) lungo le colonne (x) e le righe (y) della griglia
        public List<UnityEngine.Vector2Int> cells;
        public Difficolta difficulty;
        [UnityEngine.TextArea] public string format;

        /// <summary>
        /// Requires cells to be non-null, since Count is read directly.
        /// </summary>
        public int size => cells.Count;

        // La forma come la legge il controller: la casella (x, y) è shape[y - yMin, xMax - x], il perno è in pivot
        public bool[,] shape
        {
            // Builds a new array on every read, scanning cells twice (once in Estremi, once here),
            // so callers that use it repeatedly should cache it. For cells (0,0),(1,0),(0,1):
            // min=(0,0), max=(1,1), the array is 2x2, (0,0) goes to [0,1], (1,0) to [0,0] and
            // (0,1) to [1,1].
            get
            {
                var (min, max) = Estremi();
                var forma = new bool[max.y - min.y + 1, max.x - min.x + 1];
                // Columns are filled as max.x - x, so x is stored mirrored, while rows use y -
                // min.y unmirrored. Duplicate cells simply set the same entry twice.
                foreach (var cella in cells) forma[cella.y - min.y, max.x - cella.x] = true;
                return forma;
            }
        }

        /// <summary>
        /// Negates the component-wise minimum. For cells (-1,0),(0,0),(1,0), min is (-1,0), so
        /// pivot is (1,0).
        /// </summary>
        public UnityEngine.Vector2Int pivot => -Estremi().min;

        /// <summary>
        /// Returns the component-wise bounding box of cells; an empty list throws
        /// ArgumentOutOfRangeException at cells[0].
        /// </summary>
        private (UnityEngine.Vector2Int min, UnityEngine.Vector2Int max) Estremi()
        {
            var (min, max) = (cells[0], cells[0]);
            // Min and Max work per component, so min and max may not be actual cells. For (2,0)
            // and (0,3), min is (0,0) and max is (2,3).
            foreach (var cella in cells) (min, max) = (UnityEngine.Vector2Int.Min(min, cella), UnityEngine.Vector2Int.Max(max, cella));
            return (min, max);
        }
    }
}
#endregion Grid.cs

#endregion BlockPuzzle

#region Dama

#region StatoDelGioco.cs
namespace CalveNor.TalviDex.Dama
{
    /// <summary>
    /// States of a turn in the draughts game, from choosing a piece through moving it to continuing
    /// a capture chain.
    /// </summary>
    public enum StatoDelGioco
    {
        Scelta,
        PedinaInMano,
        Mosso,
        SceltaCatena
    }
}
#endregion StatoDelGioco.cs

#endregion Dama

#region DotsBoxes

#region ITouchable.cs
namespace CalveNor.TalviDex.DotsBoxes
{
    /// <summary>
    /// Touch start and end callbacks, needed for press-and-release interactions.
    /// </summary>
    public interface ITouchable
    {
        void OnTouchBegin();
        void OnTouchEnd();
    }
}
#endregion ITouchable.cs

#endregion DotsBoxes

#region Duell

#region ICuttableItem.cs
namespace CalveNor.TalviDex.Duell
{
    /// <summary>
    /// There are two cut methods so the item can react to the blade's side of approach.
    /// </summary>
    public interface ICuttableItem
    {
        void CutByBladeFromLeftDirection();
        void CutByBladeFromRightDirection();
    }
}
#endregion ICuttableItem.cs
#region ICutter.cs
namespace CalveNor.TalviDex.Duell
{
    /// <summary>
    /// Cut and Hit separate items that can be sliced from those that only register a hit.
    /// </summary>
    public interface ICutter
    {
        void Cut(ICuttableItem cuttable);
        void Hit(IUncuttableItem uncuttable);
    }
}
#endregion ICutter.cs
#region ITouchable.cs
namespace CalveNor.TalviDex.Duell
{
    /// <summary>
    /// Same name as the DotsBoxes ITouchable but a different namespace and a single Touch method,
    /// so code that imports both namespaces must qualify the name.
    /// </summary>
    public interface ITouchable
    {
        void Touch();
    }
}
#endregion ITouchable.cs
#region IUncuttableItem.cs
namespace CalveNor.TalviDex.Duell
{
    public interface IUncuttableItem
    {
        void HitByBlade();
    }
}
#endregion IUncuttableItem.cs
#region SaberType.cs
namespace CalveNor.TalviDex.Duell
{
    /// <summary>
    /// None is 0, so an unset field means no saber.
    /// </summary>
    public enum SaberType
    {
        None,
        RedSaber,
        BlueSaber
    }
}
#endregion SaberType.cs
#region FruitSplashColor.cs
namespace CalveNor.TalviDex.Duell
{
    /// <summary>
    /// Pairs a fruit kind with a splash color, so a list of these acts as an inspector-editable
    /// lookup table.
    /// </summary>
    [Serializable]
    public class FruitSplashColor
    {
        public FruitType FruitKey;
        public UnityEngine.Color ColorValue;
    }

    public enum FruitType
    {
        Orange, 
        Watermelon,
        Pomegrenate,
        ICE_BOMB
    }
}
#endregion FruitSplashColor.cs
#endregion Duell

#region KingYard

#region PowerUpYard.cs
namespace CalveNor.TalviDex.KingYard
{
    /// <summary>
    /// MonoBehaviour that only tags a scene object with its power-up kind for other scripts to
    /// read.
    /// </summary>
    public class PowerUpYard : UnityEngine.MonoBehaviour
    {
        public enum TipoPowerUp
        {
            Fango,
            EnergyDrink,
            Corona,
            Tagliaerba
        }

        public TipoPowerUp tipoPowerUp;
    }
}
#endregion PowerUpYard.cs

#endregion KingYard

#region KnifeHit

#region RotatorInfo.cs
namespace CalveNor.TalviDex.KnifeHit
{
    /// <summary>
    /// One rotation step: a speed and how long it lasts.
    /// </summary>
    [Serializable]
    public class RotatorInfo
    {
        [UnityEngine.Tooltip("speed of the rotation")]
        public float speed;
        public float duration;
    }
}
#endregion RotatorInfo.cs


#endregion KnifeHit

#region Macchinina

#region CheckpointMacchinina.cs
namespace CalveNor.TalviDex.Macchinina
{
    /// <summary>
    /// Tags a scene object with its checkpoint index so other scripts can compare it.
    /// </summary>
    public class CheckpointMacchinina : UnityEngine.MonoBehaviour
    {
        public int numeroCheckPoint;
    }
}
#endregion CheckpointMacchinina.cs

#region PistaMacchinine.cs
namespace CalveNor.TalviDex.Macchinina
{
    public class PistaMacchinine : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Range limits only the inspector input to 0.1..0.6; values set from code are not checked.
        /// </summary>
        [UnityEngine.Range(0.1f, 0.6f)]
        [UnityEngine.Header("[DA LASCIARE POSITIVO]")]
        public float riduzioneVelocitaSuSterrato;
    }
}
#endregion PistaMacchinine.cs

#region WaypointMacchinina.cs
namespace CalveNor.TalviDex.Macchinina
{
    /// <summary>
    /// Tags a scene object with its waypoint index, read by other scripts to follow the track in
    /// order.
    /// </summary>
    public class WaypointMacchinina : UnityEngine.MonoBehaviour
    {
        public int numeroWaypoint;
    }
}
#endregion WaypointMacchinina.cs
#endregion Macchinina

#endregion TalviDex
