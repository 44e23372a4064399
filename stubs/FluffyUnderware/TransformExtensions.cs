// Stand-in for FluffyUnderware DevTools' TransformExtensions (Curvy Splines' DevTools): ControllerSpade imports it and calls none of it.
namespace FluffyUnderware.DevTools.Extensions
{
    public static class TransformExtensions
    {
    }
}
