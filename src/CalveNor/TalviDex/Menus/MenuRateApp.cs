/*
 * Concrete rating menu that uses MenuRateAppBase behavior unchanged.
 */
namespace CalveNor.TalviDex.Menus
{
    public class MenuRateApp : MenuRateAppBase
    {
    }
}
