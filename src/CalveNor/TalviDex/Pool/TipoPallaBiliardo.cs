/*
 * Five TipoPallaBiliardo values, NESSUNA among them, which TagPallaBiliardo uses to label objects.
 */
namespace CalveNor.TalviDex.Pool
{
    public enum TipoPallaBiliardo
    {
        ROSSA, BLU, BIANCA, NERA, NESSUNA
    }
}
