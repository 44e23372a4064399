namespace CalveNor.TalviDex.Sumo
{
    /// <summary>
    /// Il pulsante di spinta di un lottatore: la metà del ring del suo giocatore, un Touchable la cui pressione fa avanzare il Sumoka
    /// </summary>
    public class Punch : Touchable
    {
    }
}
