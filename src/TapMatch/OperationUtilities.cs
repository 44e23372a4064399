using System.Collections;
using System.Linq;

namespace CalveNor.TalviDex.TapMatch.Levels.Unplugged
{
    internal static class OperationUtilities
    {
        /// <summary>
        /// Waits, a frame at a time (one at least), until one of the operations has finished
        /// </summary>
        internal static IEnumerator WhenAny(params IEnumerator[] operations)
        {
            do
                yield return null;
            while (operations.All(operation => operation.MoveNext()));
        }
    }
}
