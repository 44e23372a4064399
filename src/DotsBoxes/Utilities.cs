using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CalveNor.Common;
/// <summary>
/// Small gameplay helpers: a delay of some frames, a random percentage roll, a shuffled copy of a list.
/// </summary>
public static class Utilities {

    /// <summary>
    /// A coroutine that waits the given number of frames, then runs the action
    /// </summary>
    public static IEnumerator FrameDelay(int frames, Action action) {
        for (int i = 0; i < frames; i++) {
            yield return null;
        }

        action?.Invoke();
    }

    /// <summary>
    /// True with the given chance, in percent (0: never, 100: always)
    /// </summary>
    public static bool RandomPercentageIsHit(int percentage) {
        return UnityEngine.Random.Range(0, 100) < percentage;
    }

    /// <summary>
    /// The items of the list in a random order, in a new read-only collection
    /// </summary>
    public static IReadOnlyCollection<T> GetRandomReadOnlyCollection<T>(IEnumerable<T> items) {
        return items.OrderBy(_ => UnityEngine.Random.value).ToList().AsReadOnly();
    }
}
