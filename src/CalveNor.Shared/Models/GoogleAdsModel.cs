namespace CalveNor.Shared.Models
{
    /// <summary>
    /// Impostazioni della pubblicità Google: in debug i giochi premium sono gratis.
    /// </summary>
    internal class GoogleAdsModel
    {
        internal static GoogleAdsModel instance { get; } = new GoogleAdsModel();

        internal bool debugMode;
    }
}
