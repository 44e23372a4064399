/*
 * Holds fixed asset folder paths, built with Path.Combine from one root.
 */
using System.IO;

internal static class LorrariaImporter {
    public static string percorsoFramework = "Assets/Lorraria";
    public static string cartellaScripts = Path.Combine(percorsoFramework, "Scripts");
    public static string cartellaSprite = Path.Combine(percorsoFramework, "Sprites");
}
