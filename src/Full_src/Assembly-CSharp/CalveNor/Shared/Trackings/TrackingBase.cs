namespace CalveNor.Shared.Trackings
{
    /// <summary>
    /// La base del tracking di un'app (Tracking): ne lancia gli eventi, che i servizi di tracking (ITracking) ascoltano.
    /// </summary>
    internal abstract class TrackingBase
    {
    }
}
