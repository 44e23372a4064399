namespace CalveNor.TalviDex.TapMatch.Log
{
    // il log di TapMatch che i tutorial dei poteri e della prima sconfitta nominano nel loro using
    // (nessuno lo chiama ancora: i messaggi vanno a UnityEngine.Debug)
    static class Debug
    {
    }
}
