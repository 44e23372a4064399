/*
 * Versione stores a version both as an optional free-form string and as three integer parts.
 * Comparisons and equality use only the integer parts, checking major, then minor, then hotfix.
 * ToString returns the string when one is set, and the hash code is computed from that ToString
 * text.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

//######################################################################################################################
//######################################################################################################################
//######################################################################################################################

[Serializable]
public class Versione
{
    public string stringaVersione;
    public int majorVersion = 0;
    public int minorVersion = 0;
    /// <summary>
    /// Because hotfix defaults to 1, a new Versione with no fields set compares as 0.0.1.
    /// </summary>
    public int hotfixVersion = 1;

    //##################################################################################################################
    //##################################################################################################################
    //##################################################################################################################
    //suite:###########################################################################################################
        
    public void Stampa()
    {
        // Logs only the stored string, so a version described only by its integer parts prints the
        // prefix followed by an empty or null value.
        Debug.Log("#ver#"+stringaVersione);
    }
        
    public override string ToString()
    {
        if(stringaVersione != null)
        {
            return stringaVersione;
        }

        // With no string set, a major part of -1 throws; otherwise parts 1, 2, 3 produce
        // "#ver#1.2.3".
        if(majorVersion == -1)
        {
            throw new Exception("La stringa versione è una stringa nulla");
        }

        return "#ver#"+majorVersion+"."+minorVersion+"."+hotfixVersion;
    }

    public static bool operator > (Versione uno, Versione due)
    {
        // Parts are compared in order: 2.0.0 > 1.9.9 is decided by major alone, while 1.2.5 >
        // 1.2.3 reaches the hotfix clause.
        return uno.majorVersion > due.majorVersion ||
               (uno.majorVersion == due.majorVersion && uno.minorVersion > due.minorVersion) ||
               (uno.majorVersion == due.majorVersion && uno.minorVersion == due.minorVersion && uno.hotfixVersion > due.hotfixVersion);
    }

    public static bool operator < (Versione uno, Versione due)
    {
        return uno.majorVersion < due.majorVersion ||
               (uno.majorVersion == due.majorVersion && uno.minorVersion < due.minorVersion) ||
               (uno.majorVersion == due.majorVersion && uno.minorVersion == due.minorVersion && uno.hotfixVersion < due.hotfixVersion);
    }

    public static bool operator == (Versione uno, Versione due)
    {
        // Two nulls count as equal, and one null with one instance counts as unequal, so null is
        // checked before any part is read.
        if(ReferenceEquals(uno, null) || ReferenceEquals(due, null))
        {
            return ReferenceEquals(uno, due);
        }

        return uno.majorVersion == due.majorVersion && uno.minorVersion == due.minorVersion && uno.hotfixVersion == due.hotfixVersion;
    }

    public static bool operator != (Versione uno, Versione due)
    {
        return !(uno == due);
    }

    public static bool operator >= (Versione uno, Versione due)
    {
        // Two versions with equal parts give true even when their strings differ.
        return uno > due || uno == due;
    }

    public static bool operator <= (Versione uno, Versione due)
    {
        return uno < due || uno == due;
    }

    public override bool Equals(object oggettoDaComparare)
    {
        // A null argument fails the type test, so Equals(null) returns false.
        if((oggettoDaComparare is Versione) == false)
        {
            return false;
        }

        Versione versioneDaComparare = (Versione)oggettoDaComparare;

        return this.majorVersion == versioneDaComparare.majorVersion && this.minorVersion == versioneDaComparare.minorVersion && this.hotfixVersion == versioneDaComparare.hotfixVersion;
    }

    public override int GetHashCode()
    {
        return ToString().GetHashCode();
    }
}
