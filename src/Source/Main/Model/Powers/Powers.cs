namespace CalveNor.TalviDex.TapMatch.Shared.Model.Powers
{
    // the powers that Power lists (what each does on the level comes with the powers' views)
    internal class HandPower : Power { }

    internal class HammerPower : Power { }

    internal class ClearPower : Power { }

    internal class MultiClearPower : Power { }

    internal class AutoPower : Power { }

    // the powers of the level's buttons (PowerView's Back, Complete, Reshuffle): PowerHelper does what each does
    internal class BackPower : Power { }

    internal class CompletePower : Power { }

    internal class ReshufflePower : Power { }
}
