/*
 * Static helpers and extension methods for Unity game code: array and list utilities,
 * per-component Vector2/Vector3 arithmetic, random positions inside boxes and spheres with a
 * minimum spacing, colour and alpha setters for materials and renderers, scene loading, and
 * JsonUtility-based conversion of values and DateTime to strings. Several groups feed each other:
 * the random position generators reuse the sphere IsInside test for spacing, the alpha setters go
 * through GetColore and SetColore, and the colour setters share the nomiComuniColoriMaterials list
 * of property names. A small message layer sends a ConteinerEvento through Unity's SendMessage and
 * returns the value the receivers leave in it. A string condition evaluator splits text such as
 * Comp.campo==valore, reads the named member of a component through reflection (PrendiValore,
 * ConvertiGeneric) and compares the two sides. The only mutable shared state is debugGame, set by
 * SetDebugAttivo and read before the active scene is logged.
 */
using JWC;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class LorrariaFramework
{
    public static string percorsoFramework { get { return "Assets/LorrariaFramework"; } }
    /// <summary>
    /// Shader property names tried, in this order, by SetColore and SetAlpha on renderers and
    /// materials when the caller passes no property name; each name is written, so a material
    /// exposing both receives the value twice.
    /// </summary>
    private static string[] nomiComuniColoriMaterials = new string[] { "_Color", "_BaseColor" };

    #region METODI OGGETTI GENERICI
    /// <summary>
    /// Linear scan that stops at the first match. Matching calls each element's own Equals, so a
    /// null element reached before a match raises NullReferenceException for reference types, while
    /// a null elementoDaCercare matches no non-null element.
    /// </summary>
    public static bool Contains<T>(this T[] array, T elementoDaCercare)
    {
        foreach (var elemento in array)
        {
            if (elemento.Equals(elementoDaCercare))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Replaces the caller's array with a new one holding the old elements followed by
    /// arrayDaAggiungere, e.g. [1,2] and [3] give [1,2,3]. Other variables still pointing at the
    /// old array keep seeing the old contents; a null array or arrayDaAggiungere throws.
    /// </summary>
    public static void ConcatenaArray<T>(ref T[] array, T[] arrayDaAggiungere)
    {
        int nuovaDimensioneArray = array.Length + arrayDaAggiungere.Length;
        // The old reference must be kept here because array is reassigned on the next line and its
        // contents are then copied from this saved reference.
        T[] arrayCopiato = array;

        array = new T[nuovaDimensioneArray];

        // The new array is longer than the old one, so CopiaArray's size check passes and the old
        // elements land at indices 0..old length-1.
        CopiaArray(arrayCopiato, ref array);

        int i = 0;
        // j walks the tail of the new array while i walks arrayDaAggiungere from 0, so both
        // advance together and stop when the new array is full.
        for (int j = arrayCopiato.Length; j < array.Length; j++)
        {
            array[j] = arrayDaAggiungere[i];

            i++;
        }
    }

    public static int Somma(this int[] array)
    {
        int somma = 0;

        foreach (var elemento in array)
            somma += elemento;

        return somma;
    }

    public static float Somma(this float[] array)
    {
        float somma = 0;

        foreach (var elemento in array)
            somma += elemento;

        return somma;
    }

    /// <summary>
    /// Appends one element by reallocating, so each call costs a full copy; a null array becomes a
    /// one-element array instead of throwing.
    /// </summary>
    public static void AggiungiAllArray<T>(ref T[] array, T elemento)
    {
        if (array == null)
        {
            array = new T[] { elemento };
            return;
        }
        int nuovaDimensioneArray = array.Length + 1;
        T[] arrayCopiato = array;

        array = new T[nuovaDimensioneArray];

        // The copy fills indices 0..old length-1, leaving only the final slot for the new element.
        CopiaArray(arrayCopiato, ref array);
        array[nuovaDimensioneArray - 1] = elemento;//Al nuovo spazio aggiunto nell'array approssimato (nuovaDimensione) assegna il parametro "elemento" della funzione
    }

    /// <summary>
    /// Copies array1 element by element into the start of array2, leaving any extra tail of array2
    /// untouched; array2 must already be allocated.
    /// </summary>
    public static void CopiaArray<T>(T[] array1, ref T[] array2)
    {
        // When array1 does not fit, an error is logged and nothing at all is copied, so array2
        // keeps its previous contents.
        if (array1.Length > array2.Length)
        {
            Debug.LogError("L'array1 è MAGGIORE dell'array2!");
            return;
        }

        for (int i = 0; i < array1.Length; i++)
        {
            array2[i] = array1[i];
        }
    }

    /// <summary>
    /// Element-wise comparison with Equals: arrays of different length are unequal at once, two
    /// empty arrays are equal, and a null element in array1 throws when reached.
    /// </summary>
    public static bool ComparaArray<T>(T[] array1, T[] array2)
    {
        if (array1.Length != array2.Length)
            return false;

        for (int i = 0; i < array1.Length; i++)
        {
            if (array1[i].Equals(array2[i]))
            {
                continue;
            }

            return false;
        }
        return true;
    }

    public static void StampaArray<T>(T[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            Debug.Log(i + ": " + array[i]);
        }
    }

    /// <summary>
    /// Same result as IsTrue, callable without extension syntax.
    /// </summary>
    public static bool IsArrayTrue(bool[] array1)
    {
        return IsTrue(array1);
    }

    /// <summary>
    /// True only when no element is false; an empty array yields true.
    /// </summary>
    public static bool IsTrue(this bool[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (!array[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True only when no element is true; an empty array yields true here as well, so an empty
    /// array passes both IsTrue and IsFalse.
    /// </summary>
    public static bool IsFalse(this bool[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Counts the true entries; e.g. [true, false, true] gives 2.
    /// </summary>
    public static int ContaTrue(this bool[] array)
    {
        int numeroTrue = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i])
                numeroTrue++;
        }

        // The postfix ++ returns the value before incrementing, so the result is the plain count
        // of true entries.
        return numeroTrue++;
    }

    public static int ContaFalse(this bool[] array)
    {
        int numeroFalse = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (!array[i])
                numeroFalse++;
        }

        return numeroFalse++;
    }

    /// <summary>
    /// Builds a new array; the input array is left unchanged.
    /// </summary>
    public static T[] EliminaValoriNullDaArray<T>(T[] array)
    {
        List<T> lista = new List<T>();

        for (int i = 0; i < array.Length; i++)
        {
            // For an unconstrained T this is a plain reference null test, not UnityEngine.Object's
            // overloaded ==, so destroyed Unity objects that are not actually null references are
            // kept; for value types the test is never true.
            if (array[i] == null)
                continue;

            lista.Add(array[i]);
        }

        return lista.ToArray();
    }

    /// <summary>
    /// Wraps Resources.FindObjectsOfTypeAll, which also returns inactive objects and loaded assets,
    /// not only active scene objects.
    /// </summary>
    public static List<T> FindObjectsOfTypeAll<T>()
    {
        UnityEngine.Object[] array = Resources.FindObjectsOfTypeAll(typeof(T));

        List<T> lista = new List<T>();

        for (int i = 0; i < array.Length; i++)
        {
            // The pattern match both filters and casts, so anything that is not a T is skipped
            // rather than causing an exception.
            if (array[i] is T elemento)
                lista.Add(elemento);
        }

        return lista;
    }

    /// <summary>
    /// Shuffles in place: each position i, in turn, swaps with a position drawn from the whole
    /// list, so an element can be moved several times during one call.
    /// </summary>
    public static void Mischia<T>(this List<T> lista)
    {
        for (int i = 0; i < lista.Count; i++)
        {
            // The integer overload excludes the upper bound, so the drawn index always falls in
            // 0..Count-1.
            int numeroCasuale = UnityEngine.Random.RandomRange(0, lista.Count);

            T elementoAttuale = lista[i];
            T elementoScelto = lista[numeroCasuale];

            lista[i] = elementoScelto;
            lista[numeroCasuale] = elementoAttuale;
        }
    }

    /// <summary>
    /// Same in-place swap scheme as the List overload, over the array's full length at every step.
    /// </summary>
    public static void Mischia<T>(this T[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            int numeroCasuale = UnityEngine.Random.RandomRange(0, array.Length);

            T elementoAttuale = array[i];
            T elementoScelto = array[numeroCasuale];

            array[i] = elementoScelto;
            array[numeroCasuale] = elementoAttuale;
        }
    }

    /// <summary>
    /// Shifts every element one slot. Forward (default): [a,b,c] becomes [c,a,b] with loop, or
    /// [default,a,b] without. With indietreggia: [a,b,c] becomes [b,c,a] with loop, or
    /// [b,c,default] without. An empty array is left as is.
    /// </summary>
    public static void Shift<T>(this T[] array, bool loop = false, bool indietreggia = false)
    {
        if (array.Length.Equals(0))
            return;

        // Backward shift: the first element is saved before being overwritten so it can wrap into
        // the last slot when loop is set.
        if (indietreggia)
        {
            T elementoPrimario = array[0];

            for (int i = 0; i < array.Length; i++)
            {
                int j = i + 1;

                if (j.Equals(array.Length))
                {
                    if (loop)
                        array[i] = elementoPrimario;
                    else
                        array[i] = default(T);
                    return;
                }
                array[i] = array[j];
            }
            return;
        }

        // Forward shift walks from the end so each element is moved before its slot is overwritten
        // by the one before it.
        T elementoTemporaneo = default(T);

        for (int i = array.Length - 1; i >= 0; i--)
        {
            // Saves the last element on the first pass, before index Length-1 is overwritten, so
            // it can wrap into index 0.
            if (i.Equals(array.Length - 1))
            {
                elementoTemporaneo = array[i];
            }

            // Index 0 has no predecessor, so it receives either the saved last element or
            // default(T); a single-element array ends unchanged with loop or as default without.
            if (i.Equals(0))
            {
                if (loop)
                    array[0] = elementoTemporaneo;
                else
                    array[0] = default(T);
                return;
            }

            // Copies the predecessor upward; after this step the slot at i-1 still holds its old
            // value until the next iteration overwrites it.
            array[i] = array[i - 1];
        }
    }

    /// <summary>
    /// List version of the array Shift with identical rules; it only reassigns existing indices, so
    /// Count never changes.
    /// </summary>
    public static void Shift<T>(this List<T> array, bool loop = false, bool indietreggia = false)
    {
        if (array.Count.Equals(0))
            return;

        if (indietreggia)
        {
            T elementoPrimario = array[0];

            for (int i = 0; i < array.Count; i++)
            {
                int j = i + 1;

                if (j.Equals(array.Count))
                {
                    if (loop)
                        array[i] = elementoPrimario;
                    else
                        array[i] = default(T);
                    return;
                }
                array[i] = array[j];
            }
            return;
        }

        T elementoTemporaneo = default(T);

        for (int i = array.Count - 1; i >= 0; i--)
        {
            if (i.Equals(array.Count - 1))
            {
                elementoTemporaneo = array[i];
            }

            if (i.Equals(0))
            {
                if (loop)
                    array[0] = elementoTemporaneo;
                else
                    array[0] = default(T);
                return;
            }

            array[i] = array[i - 1];
        }
    }

    /// <summary>
    /// Delegates to List.Sort, which is not stable: items the comparison reports as equal can
    /// change relative order.
    /// </summary>
    public static void Ordina<T>(this List<T> lista, Comparison<T> metodoPerParagonare)
    {
        lista.Sort(metodoPerParagonare);
    }

    /// <summary>
    /// Arrays are sorted by copying into a temporary List, sorting that, and writing the results
    /// back into the same array instance.
    /// </summary>
    public static void Ordina<T>(this T[] array, Comparison<T> metodoPerParagonare)
    {
        List<T> lista = new List<T>(array.Length);

        for (int i = 0; i < array.Length; i++)
        {
            lista.Add(array[i]);
        }

        lista.Ordina(metodoPerParagonare);

        for (int i = 0; i < array.Length; i++)
        {
            array[i] = lista[i];
        }
    }
    #endregion
    #region VECTOR2 E VECTOR3
    /// <summary>
    /// Arithmetic mean of the points, e.g. (0,0,0) and (2,4,6) give (1,2,3); an empty array returns
    /// Vector3.zero rather than dividing by zero.
    /// </summary>
    public static Vector3 Centroide(Vector3[] vettori)
    {
        if (vettori.Length == 0)
            return Vector3.zero;

        float x = 0;
        float y = 0;
        float z = 0;

        foreach (var vettore in vettori)
        {
            x += vettore.x;
            y += vettore.y;
            z += vettore.z;
        }
        return new Vector3(x / vettori.Length, y / vettori.Length, z / vettori.Length);
    }

    public static Vector3 PuntoMedio(Vector3 vettoreUno, Vector3 vettoreDue)
    {
        return new Vector3((vettoreUno.x + vettoreDue.x) / 2, (vettoreUno.y + vettoreDue.y) / 2, (vettoreUno.z + vettoreDue.z) / 2);
    }

    /// <summary>
    /// Uses world-space positions; a null Transform in the input throws.
    /// </summary>
    public static Vector3[] ConvertiInVector3(this Transform[] arrayTransform)
    {
        Vector3[] array = new Vector3[arrayTransform.Length];

        for (int i = 0; i < array.Length; i++)
        {
            array[i] = arrayTransform[i].position;
        }

        return array;
    }

    /// <summary>
    /// Negates one component; any Asse value other than X, Y or Z, such as X_Z, returns the vector
    /// unchanged.
    /// </summary>
    public static Vector3 InvertiComponente(this Vector3 vettore, Asse asse)
    {
        if (asse.Equals(Asse.X))
        {
            return vettore.InvertiX();
        }

        if (asse.Equals(Asse.Y))
        {
            return vettore.InvertiY();
        }

        if (asse.Equals(Asse.Z))
        {
            return vettore.InvertiZ();
        }

        return vettore;
    }

    public static Vector3 InvertiX(this Vector3 vettore)
    {
        return new Vector3(-vettore.x, vettore.y, vettore.z);
    }

    public static Vector3 InvertiY(this Vector3 vettore)
    {
        return new Vector3(vettore.x, -vettore.y, vettore.z);
    }

    public static Vector3 InvertiZ(this Vector3 vettore)
    {
        return new Vector3(vettore.x, vettore.y, -vettore.z);
    }

    /// <summary>
    /// Only X and Y apply to a Vector2; Z or any other value returns the vector unchanged.
    /// </summary>
    public static Vector2 InvertiComponente(this Vector2 vettore, Asse asse)
    {
        if (asse.Equals(Asse.X))
        {
            return vettore.InvertiX();
        }

        if (asse.Equals(Asse.Y))
        {
            return vettore.InvertiY();
        }

        return vettore;
    }

    public static Vector2 InvertiX(this Vector2 vettore)
    {
        return new Vector2(-vettore.x, vettore.y);
    }

    public static Vector2 InvertiY(this Vector2 vettore)
    {
        return new Vector2(vettore.x, -vettore.y);
    }

    public static Vector3 Inverti(this Vector3 vettore)
    {
        return new Vector3(-vettore.x, -vettore.y, -vettore.z);
    }

    public static Vector2 Inverti(this Vector2 vettore)
    {
        return new Vector2(-vettore.x, -vettore.y);
    }

    public static Vector3 Abs(this Vector3 vettore)
    {
        return new Vector3(Mathf.Abs(vettore.x), Mathf.Abs(vettore.y), Mathf.Abs(vettore.z));
    }

    public static Vector2 Abs(this Vector2 vettore)
    {
        return new Vector2(Mathf.Abs(vettore.x), Mathf.Abs(vettore.y));
    }

    /// <summary>
    /// Without explicit bounds the component is clamped to 0..1.
    /// </summary>
    public static Vector3 ClampaX(this Vector3 vettore, float minimo = 0, float massimo = 1)
    {
        return new Vector3(Mathf.Clamp(vettore.x, minimo, massimo), vettore.y, vettore.z);
    }

    public static Vector3 ClampaY(this Vector3 vettore, float minimo = 0, float massimo = 1)
    {
        return new Vector3(vettore.x, Mathf.Clamp(vettore.y, minimo, massimo), vettore.z);
    }

    public static Vector3 ClampaZ(this Vector3 vettore, float minimo = 0, float massimo = 1)
    {
        return new Vector3(vettore.x, vettore.y, Mathf.Clamp(vettore.z, minimo, massimo));
    }

    public static Vector2 ClampaX(this Vector2 vettore, float minimo = 0, float massimo = 1)
    {
        return new Vector2(Mathf.Clamp(vettore.x, minimo, massimo), vettore.y);
    }

    public static Vector2 ClampaY(this Vector2 vettore, float minimo = 0, float massimo = 1)
    {
        return new Vector2(vettore.x, Mathf.Clamp(vettore.y, minimo, massimo));
    }

    public static Vector2 ClampaComponenti(this Vector2 vettore, float minimo = 0, float massimo = 1)
    {
        return new Vector2(Mathf.Clamp(vettore.x, minimo, massimo), Mathf.Clamp(vettore.y, minimo, massimo)); ;
    }

    public static Vector3 ClampaComponenti(this Vector3 vettore, float minimo = 0, float massimo = 1)
    {
        return new Vector3(Mathf.Clamp (vettore.x, minimo, massimo), Mathf.Clamp(vettore.y, minimo, massimo), Mathf.Clamp(vettore.z, minimo, massimo)); 
    }

    /// <summary>
    /// Measures distance in the plane of the two remaining axes; e.g. a=(1,2,3), b=(4,6,9)
    /// excluding Z uses (1,2) and (4,6), giving 5.
    /// </summary>
    public static float Distanza2D(Vector3 a, Vector3 b, Asse asseDaEscludere = Asse.Z)
    {
        switch (asseDaEscludere)
        {
            case Asse.X:
                return Vector2.Distance(new Vector2(a.y, a.z), new Vector2(b.y, b.z));
            case Asse.Y:
                return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));
            case Asse.Z:
                return Vector2.Distance(new Vector2(a.x, a.y), new Vector2(b.x, b.y));
        }
        // Reached only for Asse values without a case, such as X_Z.
        return 0;
    }

    /// <summary>
    /// Treats the vector as a range (x = start, y = end); e.g. (10,20) at 0.5 gives 15. Mathf.Lerp
    /// clamps its parameter to 0..1, so values outside the range are never produced.
    /// </summary>
    public static float Lerpa(this Vector2 vettore, float parametro, [Optional] AnimationCurve curva)
    {
        // With no curve the parameter is used directly; a curve reshapes it first through
        // Evaluate.
        if (curva == null)
            return Mathf.Lerp(vettore.x, vettore.y, parametro);
        return Mathf.Lerp(vettore.x, vettore.y, curva.Evaluate(parametro));
    }

    /// <summary>
    /// Clamps one component between the bounds; X and Y are tested explicitly and every other Asse
    /// value, X_Z included, clamps Z.
    /// </summary>
    public static Vector3 Limita(this Vector3 vector3, Asse asseDaLimitare, float valoreMinimo, float valoreMassimo)
    {
        if(asseDaLimitare.Equals(Asse.X))
        {
            return vector3.LimitaX(valoreMinimo, valoreMassimo);
        }

        if (asseDaLimitare.Equals(Asse.Y))
        {
            return vector3.LimitaY(valoreMinimo, valoreMassimo);
        }

        return vector3.LimitaZ(valoreMinimo, valoreMassimo);
    }

    public static Vector3 LimitaX(this Vector3 vector3, float valoreMinimo, float valoreMassimo)
    {
        Vector3 nuovoVettore = vector3;

        nuovoVettore.x = Mathf.Clamp(vector3.x, valoreMinimo, valoreMassimo);

        return nuovoVettore;
    }

    public static Vector3 LimitaY(this Vector3 vector3, float valoreMinimo, float valoreMassimo)
    {
        Vector3 nuovoVettore = vector3;

        nuovoVettore.y = Mathf.Clamp(vector3.y, valoreMinimo, valoreMassimo);

        return nuovoVettore;
    }

    public static Vector3 LimitaZ(this Vector3 vector3, float valoreMinimo, float valoreMassimo)
    {
        Vector3 nuovoVettore = vector3;

        nuovoVettore.z = Mathf.Clamp(vector3.z, valoreMinimo, valoreMassimo);

        return nuovoVettore;
    }

    /// <summary>
    /// Zeroes the chosen component; values other than X, Y or Z leave the vector unchanged.
    /// </summary>
    public static Vector3 AzzeraAsse(this Vector3 vector3, Asse asseDaEscludere = Asse.Z)
    {
        if (asseDaEscludere.Equals(Asse.X))
            return vector3.AzzeraAsseX();
        if (asseDaEscludere.Equals(Asse.Y))
            return vector3.AzzeraAsseY();
        if (asseDaEscludere.Equals(Asse.Z))
            return vector3.AzzeraAsseZ();
        return vector3;
    }

    public static Vector3 AzzeraAsseX(this Vector3 vector3)
    {
        return new Vector3(0, vector3.y, vector3.z);
    }

    public static Vector3 AzzeraAsseY(this Vector3 vector3)
    {
        return new Vector3(vector3.x, 0, vector3.z);
    }

    public static Vector3 AzzeraAsseZ(this Vector3 vector3)
    {
        return new Vector3(vector3.x, vector3.y, 0);
    }

    public static Vector3 Moltiplica(this Vector3 vettore1, Vector3 vettoreMoltiplicando)
    {
        return new Vector3(vettore1.x * vettoreMoltiplicando.x, vettore1.y * vettoreMoltiplicando.y, vettore1.z * vettoreMoltiplicando.z);
    }

    public static Vector2 Moltiplica(this Vector2 vettore1, Vector2 vettoreMoltiplicando)
    {
        return new Vector2(vettore1.x * vettoreMoltiplicando.x, vettore1.y * vettoreMoltiplicando.y);
    }

    /// <summary>
    /// Returns a copy with one component replaced; values without a case leave the copy equal to
    /// the input.
    /// </summary>
    public static Vector3 Modifica(this Vector3 vector3, Asse asseDaModificare, float valore)
    {
        Vector3 nuovoVettore = vector3;

        switch (asseDaModificare)
        {
            case Asse.X:
                nuovoVettore = nuovoVettore.ModificaX(valore);
                break;
            case Asse.Y:
                nuovoVettore = nuovoVettore.ModificaY(valore);
                break;
            case Asse.Z:
                nuovoVettore = nuovoVettore.ModificaZ(valore);
                break;
        }

        return nuovoVettore;
    }

    public static Vector3 ModificaX(this Vector3 vector3, float valore)
    {
        return new Vector3(valore, vector3.y, vector3.z);
    }

    public static Vector3 ModificaY(this Vector3 vector3, float valore)
    {
        return new Vector3(vector3.x, valore, vector3.z);
    }

    public static Vector3 ModificaZ(this Vector3 vector3, float valore)
    {
        return new Vector3(vector3.x, vector3.y, valore);
    }

    public static Vector2 Modifica(this Vector2 vector2, Asse asseDaModificare, float valore)
    {
        Vector2 nuovoVettore = vector2;

        switch (asseDaModificare)
        {
            case Asse.X:
                nuovoVettore = nuovoVettore.ModificaX(valore);
                break;
            case Asse.Y:
                nuovoVettore = nuovoVettore.ModificaY(valore);
                break;
        }

        return nuovoVettore;
    }

    public static Vector2 ModificaX(this Vector2 vector2, float valore)
    {
        return new Vector2(valore, vector2.y);
    }

    public static Vector2 ModificaY(this Vector2 vector2, float valore)
    {
        return new Vector2(vector2.x, valore);
    }

    /// <summary>
    /// Adds valore to the chosen component of a copy; e.g. (1,2,3) with Y and 5 gives (1,7,3). Asse
    /// values without a case return the input unchanged.
    /// </summary>
    public static Vector3 Aggiungi(this Vector3 vector3, Asse asseDaModificare, float valore)
    {
        Vector3 nuovoVettore = vector3;

        switch (asseDaModificare)
        {
            case Asse.X:
                nuovoVettore = nuovoVettore.AggiungiX(valore);
                break;
            case Asse.Y:
                nuovoVettore = nuovoVettore.AggiungiY(valore);
                break;
            case Asse.Z:
                nuovoVettore = nuovoVettore.AggiungiZ(valore);
                break;
        }

        return nuovoVettore;
    }

    public static Vector3 AggiungiX(this Vector3 vector3, float valore)
    {
        return new Vector3(vector3.x + valore, vector3.y, vector3.z);
    }

    public static Vector3 AggiungiY(this Vector3 vector3, float valore)
    {
        return new Vector3(vector3.x, vector3.y + valore, vector3.z);
    }

    public static Vector3 AggiungiZ(this Vector3 vector3, float valore)
    {
        return new Vector3(vector3.x, vector3.y, vector3.z + valore);
    }

    public static Vector2 Aggiungi(this Vector2 vector2, Asse asseDaModificare, float valore)
    {
        Vector2 nuovoVettore = vector2;

        switch (asseDaModificare)
        {
            case Asse.X:
                nuovoVettore = nuovoVettore.AggiungiX(valore);
                break;
            case Asse.Y:
                nuovoVettore = nuovoVettore.AggiungiY(valore);
                break;
        }

        return nuovoVettore;
    }

    public static Vector2 AggiungiX(this Vector2 vector2, float valore)
    {
        return new Vector2(vector2.x + valore, vector2.y);
    }

    public static Vector2 AggiungiY(this Vector2 vector2, float valore)
    {
        return new Vector2(vector2.x, vector2.y + valore);
    }

    /// <summary>
    /// Drops the chosen axis and keeps the other two in order; any value other than X or Y drops Z.
    /// </summary>
    public static Vector2 ToVector2(this Vector3 vector3, Asse asseDaEliminare = Asse.Z)
    {
        if (asseDaEliminare.Equals(Asse.X))
            return new Vector2(vector3.y, vector3.z);
        if (asseDaEliminare.Equals(Asse.Y))
            return new Vector2(vector3.x, vector3.z);
        return new Vector2(vector3.x, vector3.y);
    }

    /// <summary>
    /// Inverse of ToVector2: the two components fill the remaining axes in order and the chosen
    /// axis is 0.
    /// </summary>
    public static Vector3 ToVector3(this Vector2 vector2, Asse asseDaAggiungere = Asse.Z)
    {
        if (asseDaAggiungere.Equals(Asse.X))
            return new Vector3(0, vector2.x, vector2.y);
        if (asseDaAggiungere.Equals(Asse.Y))
            return new Vector3(vector2.x, 0, vector2.y);
        return new Vector3(vector2.x, vector2.y, 0);
    }

    /// <summary>
    /// Returns an angle in 0..360 whose zero lies at the opposite direction: identical vectors give
    /// 180 and opposite vectors give 0.
    /// </summary>
    public static float Angle360(Vector3 from, Vector3 to, Vector3 axis, bool normalizzoVettori = true, bool antiorario = false)
    {
        if (normalizzoVettori)
        {
            from = from.normalized;
            to = to.normalized;
        }

        // Vector3.Angle is unsigned (0..180); the sign is added separately below.
        float angle = Vector3.Angle(from, to);
        // The cross product points along the axis for one turning sense and against it for the
        // other. Mathf.Sign returns 1 for 0, so parallel vectors count as positive.
        var sign = Mathf.Sign(Vector3.Dot(axis, Vector3.Cross(from, to)));
        var signed_angle = angle * sign;
        // Example: from=right, to=up, axis=forward: angle 90, cross = forward, sign +1, so
        // (90+180)%360 = 270.
        var angle360 = (signed_angle + 180) % 360;

        if (antiorario)
        {
            // Mirrors the result around 360, so the 270 of the example above becomes 90, while 180
            // stays 180.
            angle360 = Mathf.Abs(angle360 - 360);
        }
        return angle360;
    }

    /// <summary>
    /// Maps 0..360 to the signed form: 270 becomes -90, while 180 itself stays 180.
    /// </summary>
    public static float Angolo360ToSigned(float angolo)
    {
        if (angolo > 180)
            return angolo -= 360;

        return angolo;
    }

    /// <summary>
    /// L'angolo del vettore sul piano XY, in gradi in senso antiorario dall'asse Y, riportato tra minimo e massimo
    /// (con 0 e 360 come gli eulerAngles di una transform)
    /// </summary>
    public static float PinPong(this Vector3 vettore, float minimo, float massimo)
    {
        // Example: vettore (1,0,0) with 0 and 360: SignedAngle from up to right is -90,
        // Repeat(-90, 360) is 270, so the result is 270. The implicit Vector2 conversion drops z.
        return minimo + Mathf.Repeat(Vector2.SignedAngle(Vector2.up, vettore) - minimo, massimo - minimo);
    }

    /// <summary>
    /// Maps negative signed angles into 0..360: -90 becomes 270; input below -360 stays negative,
    /// since only one 360 is added.
    /// </summary>
    public static float AngoloSignedTo360(float angolo)
    {
        if (angolo < 0)
            return angolo += 360;

        return angolo;
    }

    public static Vector3 PrendiPosizioneConCoordinataMaggioreX(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMaggiore(posizioneUno, posizioneDue, Asse.X);
    }

    public static Vector3 PrendiPosizioneConCoordinataMaggioreY(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMaggiore(posizioneUno, posizioneDue, Asse.Y);
    }

    public static Vector3 PrendiPosizioneConCoordinataMaggioreZ(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMaggiore(posizioneUno, posizioneDue, Asse.Z);
    }

    /// <summary>
    /// Only the chosen coordinate becomes the larger of the two; the others come from posizioneUno.
    /// E.g. (1,5,0) and (3,2,0) with X give (3,5,0), not (3,5,0) from mixed maxima on every axis.
    /// </summary>
    public static Vector3 PrendiPosizioneConCoordinataMaggiore(Vector3 posizioneUno, Vector3 posizioneDue, Asse asse)
    {
        if (asse.Equals(Asse.X)) return new Vector3(Mathf.Max(posizioneUno.x, posizioneDue.x), posizioneUno.y, posizioneUno.z);
        if (asse.Equals(Asse.Y)) return new Vector3(posizioneUno.x, Mathf.Max(posizioneUno.y, posizioneDue.y), posizioneUno.z);
        if (asse.Equals(Asse.Z)) return new Vector3(posizioneUno.x, posizioneUno.y, Mathf.Max(posizioneUno.z, posizioneDue.z));

        // Asse values without a match return an unchanged copy of posizioneUno.
        return new Vector3(posizioneUno.x, posizioneUno.y, posizioneUno.z);
    }

    public static Vector3 PrendiPosizioneConCoordinataMinoreX(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMinore(posizioneUno, posizioneDue, Asse.X);
    }

    public static Vector3 PrendiPosizioneConCoordinataMinoreY(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMinore(posizioneUno, posizioneDue, Asse.Y);
    }

    public static Vector3 PrendiPosizioneConCoordinataMinoreZ(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiPosizioneConCoordinataMinore(posizioneUno, posizioneDue, Asse.Z);
    }

    public static Vector3 PrendiPosizioneConCoordinataMinore(Vector3 posizioneUno, Vector3 posizioneDue, Asse asse)
    {
        if (asse.Equals(Asse.X)) return new Vector3(Mathf.Min(posizioneUno.x, posizioneDue.x), posizioneUno.y, posizioneUno.z);
        if (asse.Equals(Asse.Y)) return new Vector3(posizioneUno.x, Mathf.Min(posizioneUno.y, posizioneDue.y), posizioneUno.z);
        if (asse.Equals(Asse.Z)) return new Vector3(posizioneUno.x, posizioneUno.y, Mathf.Min(posizioneUno.z, posizioneDue.z));

        return new Vector3(posizioneUno.x, posizioneUno.y, posizioneUno.z);
    }

    public static float PrendiCoordinataMinoreX(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiCoordinataMinore(posizioneUno, posizioneDue, Asse.X);
    }

    public static float PrendiCoordinataMinoreY(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiCoordinataMinore(posizioneUno, posizioneDue, Asse.Y);
    }

    public static float PrendiCoordinataMinoreZ(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiCoordinataMinore(posizioneUno, posizioneDue, Asse.Z);
    }

    /// <summary>
    /// Returns the smaller of one coordinate; Asse values without a match return 0, which can be
    /// indistinguishable from a real minimum of 0.
    /// </summary>
    public static float PrendiCoordinataMinore(Vector3 posizioneUno, Vector3 posizioneDue, Asse asse)
    {
        if (asse.Equals(Asse.X)) return Mathf.Min(posizioneUno.x, posizioneDue.x);
        if (asse.Equals(Asse.Y)) return Mathf.Min(posizioneUno.y, posizioneDue.y);
        if (asse.Equals(Asse.Z)) return Mathf.Min(posizioneUno.z, posizioneDue.z);

        return 0;
    }

    public static float PrendiCoordinataMaggioreX(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiCoordinataMaggiore(posizioneUno, posizioneDue, Asse.X);
    }

    public static float PrendiCoordinataMaggioreY(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiCoordinataMaggiore(posizioneUno, posizioneDue, Asse.Y);
    }

    public static float PrendiCoordinataMaggioreZ(Vector3 posizioneUno, Vector3 posizioneDue)
    {
        return PrendiCoordinataMaggiore(posizioneUno, posizioneDue, Asse.Z);
    }

    public static float PrendiCoordinataMaggiore(Vector3 posizioneUno, Vector3 posizioneDue, Asse asse)
    {
        if (asse.Equals(Asse.X)) return Mathf.Max(posizioneUno.x, posizioneDue.x);
        if (asse.Equals(Asse.Y)) return Mathf.Max(posizioneUno.y, posizioneDue.y);
        if (asse.Equals(Asse.Z)) return Mathf.Max(posizioneUno.z, posizioneDue.z);

        return 0;
    }

    /// <summary>
    /// Linear search by world distance: an empty array returns null, and on equal distances the
    /// earliest element wins because the test is strictly less-than.
    /// </summary>
    public static GameObject TrovaPiuVicino(Vector3 posizione, GameObject[] lista)
    {
        GameObject elementoPiuVicino = null;
        float distanzaPiuVicino = Mathf.Infinity;

        for (int i = 0; i < lista.Length; i++)
        {
            float distanza = Vector3.Distance(lista[i].transform.position, posizione);

            if (distanza < distanzaPiuVicino)
            {
                elementoPiuVicino = lista[i];
                distanzaPiuVicino = distanza;
            }
        }

        return elementoPiuVicino;
    }

    public static GameObject TrovaPiuVicino(Vector3 posizione, Transform[] listaTransform)
    {
        GameObject elementoPiuVicino = null;
        float distanzaPiuVicino = Mathf.Infinity;

        for (int i = 0; i < listaTransform.Length; i++)
        {
            // A Transform's transform property is the Transform itself, so this reads its own
            // position.
            float distanza = Vector3.Distance(listaTransform[i].transform.position, posizione);

            if (distanza < distanzaPiuVicino)
            {
                elementoPiuVicino = listaTransform[i].gameObject;
                distanzaPiuVicino = distanza;
            }
        }

        return elementoPiuVicino;
    }

    public static GameObject TrovaPiuVicino(Vector3 posizione, MonoBehaviour[] listaScript)
    {
        GameObject elementoPiuVicino = null;
        float distanzaPiuVicino = Mathf.Infinity;

        for (int i = 0; i < listaScript.Length; i++)
        {
            float distanza = Vector3.Distance(listaScript[i].transform.position, posizione);

            if (distanza < distanzaPiuVicino)
            {
                elementoPiuVicino = listaScript[i].gameObject;
                distanzaPiuVicino = distanza;
            }
        }

        return elementoPiuVicino;

    }

    public static GameObject TrovaPiuVicino(Vector3 posizione, List<GameObject> listaOggetti)
    {
        GameObject elementoPiuVicino = null;
        float distanzaPiuVicino = Mathf.Infinity;

        for (int i = 0; i < listaOggetti.Count; i++)
        {
            float distanza = Vector3.Distance(listaOggetti[i].transform.position, posizione);

            if (distanza < distanzaPiuVicino)
            {
                elementoPiuVicino = listaOggetti[i];
                distanzaPiuVicino = distanza;
            }
        }

        return elementoPiuVicino;
    }

    public static GameObject TrovaPiuVicino(Vector3 posizione, List<Transform> listaTransform)
    {
        GameObject elementoPiuVicino = null;
        float distanzaPiuVicino = Mathf.Infinity;

        for (int i = 0; i < listaTransform.Count; i++)
        {
            float distanza = Vector3.Distance(listaTransform[i].transform.position, posizione);

            if (distanza < distanzaPiuVicino)
            {
                elementoPiuVicino = listaTransform[i].gameObject;
                distanzaPiuVicino = distanza;
            }
        }

        return elementoPiuVicino;
    }

    public static GameObject TrovaPiuVicino(Vector3 posizione, List<MonoBehaviour> listaScript)
    {
        GameObject elementoPiuVicino = null;
        float distanzaPiuVicino = Mathf.Infinity;

        for (int i = 0; i < listaScript.Count; i++)
        {
            float distanza = Vector3.Distance(listaScript[i].transform.position, posizione);

            if (distanza < distanzaPiuVicino)
            {
                elementoPiuVicino = listaScript[i].gameObject;
                distanzaPiuVicino = distanza;
            }
        }

        return elementoPiuVicino;
    }

    public static bool IsInside(this Vector3 posizione, Box box)
    {
        return box.IsPositionInside(posizione);
    }

    /// <summary>
    /// Unpacks a Sfera into centre and radius and uses the distance test below.
    /// </summary>
    public static bool IsInside(this Vector3 posizione, Sfera sfera, bool superficieConsiderataInterno = true)
    {
        return posizione.IsInside(sfera.origineSfera, sfera.raggioSfera, superficieConsiderataInterno);
    }

    /// <summary>
    /// Point-in-sphere by distance to the centre; also used as the minimum-spacing test by the
    /// random position generators.
    /// </summary>
    public static bool IsInside(this Vector3 posizione, Vector3 centroSfera, float raggioSfera, bool superficieConsiderataInterno = true)
    {
        float distanza = Vector3.Distance(posizione, centroSfera);

        // With the default, a point exactly on the surface (distance equal to the radius) counts
        // as inside.
        if (superficieConsiderataInterno)
            return (distanza <= raggioSfera);
        return (distanza < raggioSfera);
    }

    /// <summary>
    /// Moves each component onto a grid line; grid sizes must be non-zero. Snap uses Modulo, which
    /// truncates toward zero: 7.5 on a grid of 2 gives 6 and -7.5 gives -6, while Floor gives 6 and
    /// -8, Round 8 and -8, Ceil 8 and -6.
    /// </summary>
    public static Vector2 Snap(this Vector2 punto, float dimensioneGrigliaX, float dimensioneGrigliaY, TipoSnap tipoSnap = TipoSnap.Snap)
    {
        // Subtracting the truncated remainder leaves the nearest multiple toward zero; the switch
        // below can replace it.
        float arrotondamentoX = (punto.x - punto.x.Modulo(dimensioneGrigliaX));
        float arrotondamentoY = (punto.y - punto.y.Modulo(dimensioneGrigliaY));
        switch (tipoSnap)
        {
            case TipoSnap.Snap:

                break;
            case TipoSnap.Floor:
                arrotondamentoX = Mathf.Floor(punto.x / dimensioneGrigliaX) * dimensioneGrigliaX;
                arrotondamentoY = Mathf.Floor(punto.y / dimensioneGrigliaY) * dimensioneGrigliaY;
                break;
            case TipoSnap.Round:
                arrotondamentoX = Mathf.Round(punto.x / dimensioneGrigliaX) * dimensioneGrigliaX;
                arrotondamentoY = Mathf.Round(punto.y / dimensioneGrigliaY) * dimensioneGrigliaY;
                break;
            case TipoSnap.Ceil:
                arrotondamentoX = Mathf.Ceil(punto.x / dimensioneGrigliaX) * dimensioneGrigliaX;
                arrotondamentoY = Mathf.Ceil(punto.y / dimensioneGrigliaY) * dimensioneGrigliaY;
                break;
        }
        // Adding the difference back to the point yields arrotondamentoX.
        float x = punto.x + (arrotondamentoX - punto.x);
        float y = punto.y + (arrotondamentoY - punto.y);
        return new Vector2(x, y);
    }

    /// <summary>
    /// Three-axis version of the Vector2 Snap with the same four modes, each axis on its own grid
    /// size.
    /// </summary>
    public static Vector3 Snap(this Vector3 punto, float dimensioneGrigliaX, float dimensioneGrigliaY, float dimensioneGrigliaZ, TipoSnap tipoSnap = TipoSnap.Snap)
    {
        float arrotondamentoX = (punto.x - punto.x.Modulo(dimensioneGrigliaX));
        float arrotondamentoY = (punto.y - punto.y.Modulo(dimensioneGrigliaY));
        float arrotondamentoZ = (punto.z - punto.z.Modulo(dimensioneGrigliaZ));

        switch (tipoSnap)
        {
            case TipoSnap.Snap:

                break;
            case TipoSnap.Floor:
                arrotondamentoX = Mathf.Floor(punto.x / dimensioneGrigliaX) * dimensioneGrigliaX;
                arrotondamentoY = Mathf.Floor(punto.y / dimensioneGrigliaY) * dimensioneGrigliaY;
                arrotondamentoZ = Mathf.Floor(punto.z / dimensioneGrigliaZ) * dimensioneGrigliaZ;
                break;
            case TipoSnap.Round:
                arrotondamentoX = Mathf.Round(punto.x / dimensioneGrigliaX) * dimensioneGrigliaX;
                arrotondamentoY = Mathf.Round(punto.y / dimensioneGrigliaY) * dimensioneGrigliaY;
                arrotondamentoZ = Mathf.Round(punto.z / dimensioneGrigliaZ) * dimensioneGrigliaZ;
                break;
            case TipoSnap.Ceil:
                arrotondamentoX = Mathf.Ceil(punto.x / dimensioneGrigliaX) * dimensioneGrigliaX;
                arrotondamentoY = Mathf.Ceil(punto.y / dimensioneGrigliaY) * dimensioneGrigliaY;
                arrotondamentoZ = Mathf.Ceil(punto.z / dimensioneGrigliaZ) * dimensioneGrigliaZ;
                break;
        }
        float x = punto.x + (arrotondamentoX - punto.x);
        float y = punto.y + (arrotondamentoY - punto.y);
        float z = punto.z + (arrotondamentoZ - punto.z);
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Single-value version of Snap: e.g. 7.5 on a grid of 2 gives 6 with Snap and Floor, 8 with
    /// Round and Ceil.
    /// </summary>
    public static float Snap(this float coordinata, float dimensioneGriglia, TipoSnap tipoSnap = TipoSnap.Snap)
    {
        float arrotondamento = (coordinata - coordinata.Modulo(dimensioneGriglia));
        switch (tipoSnap)
        {
            case TipoSnap.Snap:

                break;
            case TipoSnap.Floor:
                arrotondamento = Mathf.Floor(coordinata / dimensioneGriglia) * dimensioneGriglia;
                break;
            case TipoSnap.Round:
                arrotondamento = Mathf.Round(coordinata / dimensioneGriglia) * dimensioneGriglia;
                break;
            case TipoSnap.Ceil:
                arrotondamento = Mathf.Ceil(coordinata / dimensioneGriglia) * dimensioneGriglia;
                break;
        }
        return coordinata + (arrotondamento - coordinata);
    }
    #endregion
    #region FLOAT E INT
    public static float OneMinus(this float numero)
    {
        return 1 - numero;
    }

    /// <summary>
    /// Truncated remainder whose sign follows numero: 7.5 mod 2 gives 1.5 and -7.5 mod 2 gives
    /// -1.5, unlike a floored modulo.
    /// </summary>
    public static float Modulo(this float numero, float numeroDaDividere)
    {
        // The int cast truncates the quotient toward zero before it is scaled back up.
        return numero - ((int)(numero / numeroDaDividere) * numeroDaDividere);
    }

    /// <summary>
    /// True only when every axis differs by strictly less than its own limit; a difference equal to
    /// the limit fails.
    /// </summary>
    public static bool IsUgualeApprossivamente(this Vector3 vettore, Vector3 vettoreDaConfrontare, float differenzaMassimaX = 0.1f, float differenzaMassimaY = 0.1f, float differenzaMassimaZ = 0.1f)
    {
        float differenzaX = Mathf.Abs(vettore.x - vettoreDaConfrontare.x);
        float differenzaY = Mathf.Abs(vettore.y - vettoreDaConfrontare.y);
        float differenzaZ = Mathf.Abs(vettore.z - vettoreDaConfrontare.z);


        if (differenzaX < differenzaMassimaX)
        {
            if (differenzaY < differenzaMassimaY)
            {
                if (differenzaZ < differenzaMassimaZ)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same strict per-axis test with one shared limit, e.g. (0,0,0) and (0.05,0.09,0) match at 0.1
    /// but (0.1,0,0) does not.
    /// </summary>
    public static bool IsUgualeApprossivamente(this Vector3 vettore, Vector3 vettoreDaConfrontare, float differenzaMassima)
    {
        float differenzaX = Mathf.Abs(vettore.x - vettoreDaConfrontare.x);
        float differenzaY = Mathf.Abs(vettore.y - vettoreDaConfrontare.y);
        float differenzaZ = Mathf.Abs(vettore.z - vettoreDaConfrontare.z);


        if (differenzaX < differenzaMassima)
        {
            if (differenzaY < differenzaMassima)
            {
                if (differenzaZ < differenzaMassima)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Works for negatives too, since -4 % 2 is 0.
    /// </summary>
    public static bool IsPari(this int numero)
    {
        return numero % 2 == 0;
    }

    /// <summary>
    /// Compares with != 0 because a negative odd number gives -1, e.g. -3 % 2.
    /// </summary>
    public static bool IsDispari(this int numero)
    {
        return numero % 2 != 0;
    }

    /// <summary>
    /// Draws a small three-axis cross with Debug.DrawLine; with no duration given, the lines are
    /// shown for a single frame in the Scene view.
    /// </summary>
    public static void DrawPoint(Vector3 posizione, Color colore, float lunghezzaAssi = 0.3f)
    {
        Debug.DrawLine(posizione, posizione + (Vector3.up * lunghezzaAssi), colore);
        Debug.DrawLine(posizione, posizione + (Vector3.down * lunghezzaAssi), colore);

        Debug.DrawLine(posizione, posizione + (Vector3.left * lunghezzaAssi), colore);
        Debug.DrawLine(posizione, posizione + (Vector3.right * lunghezzaAssi), colore);

        Debug.DrawLine(posizione, posizione + (Vector3.forward * lunghezzaAssi), colore);
        Debug.DrawLine(posizione, posizione + (Vector3.back * lunghezzaAssi), colore);
    }

    //Scegli prima curva (da tipo funzione) poi min e max
    public static float RandomCurva(float minimo, float massimo, AnimationCurve curvaDistribuzione)
    {
        // The curve is evaluated at a time in 0..100 and its output is divided by 100, so it is
        // expected to map 0..100 onto 0..100; e.g. a straight curve from (0,0) to (100,100) and a
        // draw of 50 give the midpoint of minimo..massimo.
        float randomNumberFromCurve = UnityEngine.Random.value * 100.0f;

        return Mathf.Lerp(minimo, massimo, curvaDistribuzione.Evaluate(randomNumberFromCurve) / 100.0f); ;
    }

    /// <summary>
    /// Integer Range excludes massimo, so values come from minimo..massimo-1 and each draw is
    /// retried until it differs from the excluded number.
    /// </summary>
    public static int RandomEscludiNumero(int minimo, int massimo, int numeroDaEscludere, int tentativiMassimi = 100)
    {
        int i = 0;

        while(i < tentativiMassimi)
        {
            int valoreGenerato = UnityEngine.Random.Range(minimo, massimo);

            if(!valoreGenerato.Equals(numeroDaEscludere))
            {
                return valoreGenerato;
            }
            i++;
        }

        // After tentativiMassimi unsuccessful draws minimo is returned, which can be the excluded
        // number itself, e.g. minimo 0, massimo 1, excluded 0.
        return minimo;
    }
    #endregion
    #region COMUNI VECTOR
    public static Vector3 RandomInsideBox(Box box)
    {
        return box.Random();
    }

    /// <summary>
    /// The float Range includes both ends, so each coordinate lies in its closed interval.
    /// </summary>
    public static Vector3 RandomInsideBox(float xMinima, float xMassima, float yMinima, float yMassima, float zMinima, float zMassima)
    {
        float x = UnityEngine.Random.Range(xMinima, xMassima);
        float y = UnityEngine.Random.Range(yMinima, yMassima);
        float z = UnityEngine.Random.Range(zMinima, zMassima);

        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Two-dimensional variant: z is always 0.
    /// </summary>
    public static Vector3 RandomInsideBox(float xMinima, float xMassima, float yMinima, float yMassima)
    {
        float x = UnityEngine.Random.Range(xMinima, xMassima);
        float y = UnityEngine.Random.Range(yMinima, yMassima);

        return new Vector3(x, y, 0);
    }

    /// <summary>
    /// Orders the two corners per axis first, so opposite corners can be given in either order.
    /// </summary>
    public static Vector3 RandomInsideBox(Vector3 verticeUno, Vector3 verticeDue)
    {
        float minimaX = PrendiCoordinataMinoreX(verticeUno, verticeDue);
        float minimaY = PrendiCoordinataMinoreY(verticeUno, verticeDue);
        float minimaZ = PrendiCoordinataMinoreZ(verticeUno, verticeDue);
        float massimaX = PrendiCoordinataMaggioreX(verticeUno, verticeDue);
        float massimaY = PrendiCoordinataMaggioreY(verticeUno, verticeDue);
        float massimaZ = PrendiCoordinataMaggioreZ(verticeUno, verticeDue);

        return RandomInsideBox(minimaX, massimaX, minimaY, massimaY, minimaZ, massimaZ);
    }

    /// <summary>
    /// Generates a spaced set of points through GeneraPosizioniCasuali in box mode.
    /// </summary>
    public static Vector3[] RandomInsideBox(int numeroPosizioniDaGenerare, float distanzaMinimaTraPosizioni, Box box, int tentativiMassimi = 100)
    {
        return GeneraPosizioniCasuali(numeroPosizioniDaGenerare, distanzaMinimaTraPosizioni, TipoPosizioneRandom.InsideBox, box: box, tentativiMassimi: tentativiMassimi);
    }

    /// <summary>
    /// Redraws inside the box until the point lies outside the forbidden sphere (the surface counts
    /// as inside).
    /// </summary>
    public static Vector3 RandomInsideBox(Vector3 posizioneDaNonIntersecare, float raggioPosizioniDaNonIntersecare, Box box, int tentativiMassimi = 100)
    {
        // Starting at the forbidden centre guarantees the loop runs at least once, since that
        // point is inside any radius of 0 or more.
        Vector3 posizioneGenerata = posizioneDaNonIntersecare;

        int i = 0;

        while (posizioneGenerata.IsInside(posizioneDaNonIntersecare, raggioPosizioniDaNonIntersecare))
        {
            // With the attempts used up the forbidden position itself is returned, so a
            // tentativiMassimi of 0 returns it at once.
            if (i >= tentativiMassimi)
                return posizioneDaNonIntersecare;

            posizioneGenerata = RandomInsideBox(box);

            i++;
        }

        return posizioneGenerata;
    }

    /// <summary>
    /// Same redraw loop against several forbidden spheres; the array must hold at least one
    /// position, since its first entry seeds the search.
    /// </summary>
    public static Vector3 RandomInsideBox(Vector3[] posizioniDaNonIntersecare, float raggioPosizioniDaNonIntersecare, Box box, int tentativiMassimi = 100)
    {
        // Seeding with a forbidden position forces at least one box draw whenever the radius is 0
        // or more.
        Vector3 posizioneGenerata = posizioniDaNonIntersecare[0];

        int i = 0;

        while (true)
        {
            bool interseca = false;

            foreach (var posizione in posizioniDaNonIntersecare)
            {
                if (posizioneGenerata.IsInside(posizione, raggioPosizioniDaNonIntersecare))
                {
                    interseca = true;
                    break;
                }
            }

            // After the attempts are used up the last drawn point is returned even if it still
            // intersects.
            if (!interseca || i >= tentativiMassimi)
                return posizioneGenerata;

            posizioneGenerata = RandomInsideBox(box);

            i++;
        }
    }

    /// <summary>
    /// Float Range includes both ends: x is the lower bound and y the upper.
    /// </summary>
    public static float Random(this Vector2 intervallo)
    {
        return UnityEngine.Random.Range(intervallo.x, intervallo.y);
    }

    /// <summary>
    /// Integer Range excludes the upper bound: (1,4) yields 1, 2 or 3.
    /// </summary>
    public static int RandomIntero(this Vector2Int intervallo)
    {
        return UnityEngine.Random.Range(intervallo.x, intervallo.y);
    }

    public static Vector3 RandomInsideSphere(Sfera sfera)
    {
        return RandomInsideSphere(sfera.origineSfera, sfera.raggioSfera);
    }

    /// <summary>
    /// Scales a point of the unit ball by the radius and moves it to the origin, so the point can
    /// lie anywhere within the sphere, not only on its surface.
    /// </summary>
    public static Vector3 RandomInsideSphere(Vector3 origineSfera, float raggioSfera)
    {
        Vector3 point = UnityEngine.Random.insideUnitSphere;

        point *= raggioSfera;

        point += origineSfera;

        return point;
    }

    public static Vector3[] RandomInsideSphere(int numeroPosizioniDaGenerare, float distanzaMinimaTraPosizioni, Sfera sfera, int tentativiMassimi = 100)
    {
        return GeneraPosizioniCasuali(numeroPosizioniDaGenerare, distanzaMinimaTraPosizioni, TipoPosizioneRandom.InsideSphere, sfera: sfera, tentativiMassimi: tentativiMassimi);
    }

    public static Vector3 RandomOnSphere(Sfera sfera)
    {
        return RandomOnSphere(sfera.origineSfera, sfera.raggioSfera);
    }

    /// <summary>
    /// onUnitSphere gives a unit-length direction, so the result always lies exactly on the
    /// surface.
    /// </summary>
    public static Vector3 RandomOnSphere(Vector3 origineSfera, float raggioSfera)
    {
        Vector3 point = UnityEngine.Random.onUnitSphere;

        point *= raggioSfera;

        point += origineSfera;

        return point;
    }

    public static Vector3[] RandomOnSphere(int numeroPosizioniDaGenerare, float distanzaMinimaTraPosizioni, Sfera sfera, int tentativiMassimi = 100)
    {
        return GeneraPosizioniCasuali(numeroPosizioniDaGenerare, distanzaMinimaTraPosizioni, TipoPosizioneRandom.OnSphere, sfera: sfera, tentativiMassimi: tentativiMassimi);
    }

    /// <summary>
    /// Produces numeroPosizioniDaGenerare points of the chosen kind, each retried until it is
    /// farther than distanzaMinimaTraPosizioni from every earlier point. Only the Sfera or Box
    /// matching the kind is read; a count of 0 throws on array[0].
    /// </summary>
    private static Vector3[] GeneraPosizioniCasuali(int numeroPosizioniDaGenerare, float distanzaMinimaTraPosizioni, TipoPosizioneRandom tipoPosizioneRandom, Sfera sfera = null, Box box = null, int tentativiMassimi = 100)
    {
        Vector3[] array = new Vector3[numeroPosizioniDaGenerare];

        // The first point is accepted as drawn because there is nothing to keep apart from yet.
        array[0] = RandomInBoxOrSphereOrOnSuperficieSfera();
        for (int i = 1; i < array.Length; i++)
        {
            int tentativi = 0;
            bool interseca = true;

            // Each later point is redrawn until it clears every earlier one or the attempts run
            // out; in the latter case the last draw is kept even if too close.
            while (interseca && tentativi < tentativiMassimi)
            {
                array[i] = RandomInBoxOrSphereOrOnSuperficieSfera();
                interseca = false;

                for (int j = 0; j < i; j++)
                {
                    // Spacing uses the sphere test with the surface included, so two points
                    // exactly distanzaMinimaTraPosizioni apart still count as too close.
                    if (array[i].IsInside(array[j], distanzaMinimaTraPosizioni))
                    {
                        interseca = true;
                        break;
                    }
                }

                tentativi++;
            }
        }

        return array;

        // Local function that reads the enclosing parameters, so every draw uses the same kind,
        // box and sphere.
        Vector3 RandomInBoxOrSphereOrOnSuperficieSfera()
        {
            switch (tipoPosizioneRandom)
            {
                case TipoPosizioneRandom.InsideBox:
                    return RandomInsideBox(box);
                case TipoPosizioneRandom.InsideSphere:
                    return RandomInsideSphere(sfera);
                case TipoPosizioneRandom.OnSphere:
                    return RandomOnSphere(sfera);
            }

            // Reached only by TipoPosizioneRandom values without a case.
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Uniform pick; an empty list throws because Range(0,0) returns 0.
    /// </summary>
    public static T RandomElemento<T>(this List<T> lista)
    {
        return lista[UnityEngine.Random.Range(0, lista.Count)];
    }

    public static T RandomElemento<T>(this T[] array)
    {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    public static T ElementoCasuale<T>(this List<T> lista)
    {
        return lista.RandomElemento();
    }

    public static T ElementoCasuale<T>(this T[] array)
    {
        return array.RandomElemento();
    }

    /// <summary>
    /// Weighted pick. Example: values [A,B,C], weights [1,2,1], sum 4, draw 2.5: after A 1.5
    /// remains, after B -0.5, so B is returned. The float draw includes the sum itself, which lands
    /// exactly on the last weight.
    /// </summary>
    public static T ValoreCasuale<T>(T[] valoriPossibili, float[] percentuali)
    {
        float somma = percentuali.Somma();
        // The float Range includes both ends, so a draw of 0 returns the first value on the first
        // subtraction.
        float valoreEstratto = UnityEngine.Random.Range(0, somma);

        for (int i = 0; i < percentuali.Length && i < valoriPossibili.Length; i++)
        {
            // Subtracting weights in order walks the cumulative distribution; the first weight
            // that brings the remainder to 0 or below is chosen.
            valoreEstratto -= percentuali[i];

            if (valoreEstratto <= 0)
                return valoriPossibili[i];
        }

        // Reached when the weights outnumber the values and the draw falls among the extra
        // weights; the sum still includes them.
        return default(T);
    }
    #endregion
    #region METODI STRINGA
    /// <summary>
    /// Removes every occurrence of any separator character by splitting and rejoining with newVal:
    /// "a&amp;b|c" with '&amp;' and '|' and "" gives "abc".
    /// </summary>
    public static string Replace(this string s, char[] separators, string newVal)
    {
        string[] temp;

        temp = s.Split(separators);
        return string.Join(newVal, temp);
    }

    /// <summary>
    /// Substring search with an explicit StringComparison, e.g. OrdinalIgnoreCase to ignore case.
    /// </summary>
    public static bool Contains(this string source, string parolaDaTrovare, StringComparison tipoComparazione)
    {
        return source.IndexOf(parolaDaTrovare, tipoComparazione) >= 0;
    }

    public static bool ControllaSeAppInstallata(string bundleId, bool valoreRitornoDefault = true)
    {
        bool installata = default;

        // Inside the editor the answer is false, regardless of valoreRitornoDefault.
        if (IsEditor()) return false;

        if (IsAndroid())
        {
            installata = valoreRitornoDefault;
        }
        else
        {
            installata = valoreRitornoDefault;
        }

        if (installata == false)
        {
            installata = valoreRitornoDefault;
        }

        return installata;

    }
    #endregion
    #region UTILS
    /// <summary>
    /// Skips SetActive when the GameObject's own flag already matches; activeSelf ignores parents,
    /// so a child under an inactive parent can already report the requested value.
    /// </summary>
    public static void SetActiveSeNecessario(this GameObject gameObject, bool active)
    {
        if (gameObject.activeSelf == active)
            return;

        gameObject.SetActive(active);
    }
    #endregion
    #region ANIMATION
    /// <summary>
    /// Builds one line per keyframe, numbered from 0.
    /// </summary>
    public static string StampaCurvaAnimazione(this AnimationCurve curva)
    {
        string rispostaComplessiva = "";

        int i = 0;

        // AnimationCurve.keys returns a copy of the keyframe array, so the curve itself cannot be
        // changed through this loop.
        foreach (var keyframe in curva.keys)
        {
            rispostaComplessiva += "KEYFRAME N." + i + ": " + keyframe.StampaKeyframe() + "\n";
            i++;
        }

        return rispostaComplessiva;
    }

    public static string StampaKeyframe(this Keyframe keyframe)
    {
        return "TEMPO CHIAVE: " + keyframe.time + "; VALORE: " + keyframe.value + "; TANGENTE IN: " + keyframe.inTangent + "; TANGENTE OUT: " + keyframe.outTangent + "; WEIGHTED MODE: " + keyframe.weightedMode.ToString() + "; PESO IN: " + keyframe.inWeight + "; PESO OUT: " + keyframe.outWeight;
    }
    #endregion
    #region RIGIDBODY
    /// <summary>
    /// Stops the body and freezes it: velocities are zeroed unless disabled, the local rotation is
    /// optionally reset to identity, and then all constraints are set.
    /// </summary>
    public static void Blocca(this Rigidbody rigidbody, bool rimuoviVelocita = true, bool rimuoviVelocitaAngolare = true, bool ripristinaRotazioneOriginale = false)
    {
        if (rimuoviVelocita)
            rigidbody.velocity = Vector3.zero;
        if (rimuoviVelocitaAngolare)
            rigidbody.angularVelocity = Vector3.zero;
        if (ripristinaRotazioneOriginale)
            rigidbody.transform.localRotation = Quaternion.identity;

        // FreezeAll blocks every position and rotation axis, so physics no longer moves the body
        // until its constraints are changed again.
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }
    #endregion
    #region FLOAT
    /// <summary>
    /// Linear map between ranges without clamping: 5 in 0..10 to 0..100 gives 50, and 15 gives 150.
    /// Equal original bounds divide by zero.
    /// </summary>
    public static float Remap(float valore, float minimoOriginale, float massimoOriginale, float minimoNuovo, float massimoNuovo)
    {
        return minimoNuovo + (valore - minimoOriginale) * (massimoNuovo - minimoNuovo) / (massimoOriginale - minimoOriginale);
    }

    /// <summary>
    /// Extension form of Remap with the same formula.
    /// </summary>
    public static float Remappa(this float valore, float minimoOriginale, float massimoOriginale, float minimoNuovo, float massimoNuovo)
    {
        return minimoNuovo + (valore - minimoOriginale) * (massimoNuovo - minimoNuovo) / (massimoOriginale - minimoOriginale);
    }

    public static float Limita(this float numero, float valoreMinimo, float valoreMassimo)
    {
        return Mathf.Clamp(numero, valoreMinimo, valoreMassimo);
    }

    public static float Clamp(this float numero, float valoreMinimo, float valoreMassimo)
    {
        return Mathf.Clamp(numero, valoreMinimo, valoreMassimo);
    }

    public static float Abs(this float numero)
    {
        return Mathf.Abs(numero);
    }

    /// <summary>
    /// Uses Segno, so 0 counts as positive: (0, -1) have opposite signs while (0, 5) do not.
    /// </summary>
    public static bool HaSegnoOpposto(this float primoNumero, float secondoNumero)
    {
        return primoNumero.Segno() != secondoNumero.Segno();
    }

    /// <summary>
    /// Only negatives give -1; zero gives 1.
    /// </summary>
    public static int Segno(this float numero)
    {
        return numero < 0 ? -1 : 1;
    }

    /// <summary>
    /// Works on the caller's variable through ref and also returns the new value. Example with
    /// Loop, tettoMassimo 3, tettoMinimo 0: 3 becomes 0; with Clamp it stays 3.
    /// </summary>
    public static int Incrementa(this ref int numero, int tettoMassimo, TipoIncremento tipoIncremento = TipoIncremento.Loop, int tettoMinimo = 0)
    {
        numero.IncrementaOrDecrementa(tettoMassimo, tettoMinimo, tipoIncremento);

        return numero;
    }

    /// <summary>
    /// Decrementing 0 with Loop and tettoMassimo 3 gives 3; with Clamp it stays 0.
    /// </summary>
    public static int Decrementa(this ref int numero, int tettoMassimo, TipoIncremento tipoIncremento = TipoIncremento.Loop, int tettoMinimo = 0)
    {
        numero.IncrementaOrDecrementa(tettoMassimo, tettoMinimo, tipoIncremento, false);

        return numero;
    }

    /// <summary>
    /// Aumenta (o diminuisce) di uno il numero: col Loop oltre un tetto riparte dall'altro, col Clamp si ferma ai tetti.
    /// </summary>
    private static void IncrementaOrDecrementa(this ref int numero, int tettoMassimo, int tettoMinimo, TipoIncremento tipoIncremento, bool incrementa = true)
    {
        // The step is applied before the range check, so a value already outside the range is
        // corrected by the check rather than rejected.
        numero += incrementa ? 1 : -1;

        switch (tipoIncremento)
        {
            // A value that leaves the range jumps to the opposite bound, not by the overflow
            // amount: 10 with tettoMassimo 3 becomes 11 and then tettoMinimo.
            case TipoIncremento.Loop:
                if (numero > tettoMassimo)
                    numero = tettoMinimo;
                else if (numero < tettoMinimo)
                    numero = tettoMassimo;
                break;
            case TipoIncremento.Clamp:
                // Clamp pulls any out-of-range value, however far out, back to the nearest bound.
                numero = Mathf.Clamp(numero, tettoMinimo, tettoMassimo);
                break;
        }
    }

    /// <summary>
    /// With ancheUguale the bounds belong to the range; e.g. 1 in 1..2 is inside with it and
    /// outside without.
    /// </summary>
    public static bool IsCompreso(this float numero, float valoreMinimo, float valoreMassimo, bool ancheUguale = true)
    {
        if (ancheUguale)
            return numero >= valoreMinimo && numero <= valoreMassimo;
        else
            return numero > valoreMinimo && numero < valoreMassimo;
    }

    /// <summary>
    /// Unlike the Vector3 overloads, a difference exactly equal to the limit still counts as equal.
    /// </summary>
    public static bool IsUgualeApprossivamente(this float numero, float valoreDaConfrontare, float differenzaMassima = 0.1f)
    {
        return Mathf.Abs(numero - valoreDaConfrontare) <= differenzaMassima;
    }
    #endregion
    #region VECTOR
    public static Vector3 ClampBox(this Vector3 vettoreDaClampare, Box boxContainer)
    {
        return boxContainer.Clampa(vettoreDaClampare);
    }
    #endregion
    #region GameObject & Component & Transform
    /// <summary>
    /// Gira il transform perché l'asse locale dato punti verso la posizione: X e Y girano solo attorno a z (mantengono l'asse z),
    /// Z guarda la posizione, X_Z gira solo attorno a y sul piano XZ.
    /// </summary>
    public static void AllineaAsse(this Transform transform, Vector3 posizioneDaGuardare, Asse asseLocale)
    {
        // The direction is measured from the transform's world position; the chosen case then
        // overwrites the whole world rotation, so any earlier rotation is lost.
        Vector3 direzione = posizioneDaGuardare - transform.position;

        switch (asseLocale)
        {
            case Asse.X:
                // The direction's z is removed so the rotation turns only around z; a target
                // straight along z leaves a zero vector.
                transform.rotation = Quaternion.FromToRotation(Vector3.right, new Vector3(direzione.x, direzione.y, 0));
                break;
            case Asse.Y:
                transform.rotation = Quaternion.FromToRotation(Vector3.up, new Vector3(direzione.x, direzione.y, 0));
                break;
            case Asse.Z:
                // LookRotation of a zero direction, when the target sits at the transform's own
                // position, gives identity and makes Unity log a message.
                transform.rotation = Quaternion.LookRotation(direzione);
                break;
            case Asse.X_Z:
                // Removing y keeps the forward axis horizontal, so the transform turns only around
                // the world up axis.
                transform.rotation = Quaternion.LookRotation(new Vector3(direzione.x, 0, direzione.z));
                break;
        }
    }

    /// <summary>
    /// Walks children from last to first, so the indices of those not yet visited stay valid when
    /// DestroyImmediate removes them at once in edit mode.
    /// </summary>
    public static void DestroyChildren(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform child = transform.GetChild(i);
            // In play mode Destroy is deferred to the end of the frame, so the children still
            // appear in childCount right after this call.
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// GameObject version: same backward loop over the GameObject's transform children.
    /// </summary>
    public static void DestroyChildren(this GameObject transform)
    {
        for (int i = transform.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = transform.transform.GetChild(i);
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Picks deferred Destroy while playing and DestroyImmediate in edit mode, where deferred
    /// Destroy cannot be used.
    /// </summary>
    public static void Destroy(GameObject gameObject)
    {
        if (Application.isPlaying)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        else
        {
            UnityEngine.Object.DestroyImmediate(gameObject);
        }
    }

    public static Transform[] PrendiChildrenExtension(this Transform transform)
    {
        return PrendiChildren(transform);
    }

    /// <summary>
    /// Direct children only, in sibling order; grandchildren are not included.
    /// </summary>
    public static Transform[] PrendiChildren(Transform transform)
    {
        Transform[] transforms = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            transforms[i] = transform.GetChild(i);
        }

        return transforms;
    }

    public static List<Transform> PrendiChildrenListExtension(this Transform transform)
    {
        return PrendiChildrenList(transform);
    }

    public static List<Transform> PrendiChildrenList(Transform transform)
    {
        List<Transform> transforms = new List<Transform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            transforms.Add(transform.GetChild(i));
        }

        return transforms;
    }

    /// <summary>
    /// The result has the same length as the source; entries whose GameObject lacks the component
    /// hold GetComponent's null.
    /// </summary>
    public static T[] GetComponentInArray<T>(GameObject[] arraySorgente)
    {
        T[] arrayRitorno = new T[arraySorgente.Length];
        for (int i = 0; i < arraySorgente.Length; i++)
        {
            arrayRitorno[i] = arraySorgente[i].GetComponent<T>();
        }

        return arrayRitorno;
    }

    public static T[] GetComponentInArray<T>(Transform[] arraySorgente)
    {
        T[] arrayRitorno = new T[arraySorgente.Length];
        for (int i = 0; i < arraySorgente.Length; i++)
        {
            arrayRitorno[i] = arraySorgente[i].GetComponent<T>();
        }

        return arrayRitorno;
    }

    /// <summary>
    /// The coroutine runs on chiamante, so it stops, and funzione is not called, if chiamante is
    /// destroyed or its GameObject deactivated before the next frame.
    /// </summary>
    public static void InvokeNextFrame(MonoBehaviour chiamante, Action funzione)
    {
        chiamante.StartCoroutine(InvokeNextFrameCoroutine(funzione));
    }

    public static IEnumerator InvokeNextFrameCoroutine(Action funzione)
    {
        // Yielding null resumes on the next frame's update.
        yield return null;

        // A null funzione is tolerated and simply does nothing.
        funzione?.Invoke();
    }
    #endregion

    #region UNITY
    /// <summary>
    /// Returns the project's default render pipeline asset; with the built-in pipeline this is
    /// null.
    /// </summary>
    public static RenderPipelineAsset PrendiPipelineAsset()
    {
        return GraphicsSettings.renderPipelineAsset;
    }

    /// <summary>
    /// Requires not being in the editor as well, so a Unity editor running on any OS never counts
    /// as the device platform.
    /// </summary>
    public static bool IsAndroid()
    {
        return (!IsEditor() && Application.platform == RuntimePlatform.Android);
    }

    public static bool IsIOS()
    {
        return (!IsEditor() && Application.platform == RuntimePlatform.IPhonePlayer);
    }
    #endregion
    #region BASIC TYPES
    /// <summary>
    /// The three Chinese SystemLanguage values treated as one group by IsChinese.
    /// </summary>
    private static readonly SystemLanguage[] TIPILINGUE_CINESI = new SystemLanguage[] { SystemLanguage.Chinese, SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional };

    public static bool IsChinese(this SystemLanguage lingua)
    {
        return TIPILINGUE_CINESI.Contains(lingua);
    }

    /// <summary>
    /// Opposite of each of the four directions; any other value returns default(Direzione).
    /// </summary>
    public static Direzione Inverso(this Direzione direzione)
    {
        switch (direzione)
        {
            case Direzione.Avanti:
                return Direzione.Indietro;

            case Direzione.Destra:
                return Direzione.Sinistra;

            case Direzione.Indietro:
                return Direzione.Avanti;

            case Direzione.Sinistra:
                return Direzione.Destra;
        }
        return default(Direzione);
    }
    #endregion
    public static bool IsEditor()
    {
        return Application.isEditor;
    }

    /// <summary>
    /// Off by default; only StampaNomeScenaOVoidBaseADebug reads it, and only SetDebugAttivo
    /// changes it.
    /// </summary>
    private static bool debugGame;

    public static void SetDebugAttivo(bool val)
    {
        debugGame = val;
    }

    #region BASE 64
    /// <summary>
    /// Delegates to JW.Base64.ToBase64, passing safeMode through unchanged.
    /// </summary>
    public static string ToBase64(this string stringa, bool safeMode = false)
    {
        return JW.Base64.ToBase64(stringa, safeMode);
    }

    public static string FromBase64(this string stringa, bool safeMode = false)
    {
        return JW.Base64.FromBase64(stringa, safeMode);
    }
    #endregion
    #region DATETIME TO STRINGA E VICEVERSA
    /// <summary>
    /// Wraps the value with its key before serializing, since JsonUtility serializes objects with
    /// fields rather than bare primitives or strings.
    /// </summary>
    public static string ConvertiInStringa<T>(string chiave, T valore, bool criptato = true)
    {
        string json = JsonUtility.ToJson(new PacchettoSalvataggio<T> { chiave = chiave, valore = valore }, false);
        // With criptato the JSON text is passed through ToBase64; otherwise the plain JSON is
        // returned.
        return criptato ? json.ToBase64() : json;
    }

    /// <summary>
    /// Reverses ConvertiInStringa for both of its output forms.
    /// </summary>
    public static T ConvertiInOggetto<T>(string stringa)
    {
        // A string whose first non-blank character is '{' is read as plain JSON; anything else
        // goes through FromBase64 first.
        string json = stringa.TrimStart().StartsWith("{") ? stringa : stringa.FromBase64();
        // Only valore is returned; the stored chiave is not checked against anything.
        return JsonUtility.FromJson<PacchettoSalvataggio<T>>(json).valore;
    }

    /// <summary>
    /// Stores the DateTime as a FILETIME (100-nanosecond ticks since 1601 UTC) in JSON; with orario
    /// false only the date part, at midnight, is kept.
    /// </summary>
    public static string ConvertiDateTimeInStringa(DateTime dateTime, bool orario = true)
    {
        // The conditional produces a DateTime that the implicit operator turns into JsonDateTime;
        // dates before 1601 make ToFileTimeUtc throw.
        JsonDateTime jsonDateTime = orario ? dateTime : dateTime.Date;
        return JsonUtility.ToJson(jsonDateTime, false);
    }

    /// <summary>
    /// The implicit operator rebuilds the value with FromFileTimeUtc, so the result's Kind is Utc.
    /// </summary>
    public static DateTime ConvertiStringaInDateTime(string dateTime)
    {
        return JsonUtility.FromJson<JsonDateTime>(dateTime);
    }

    public static DateTime ToDateTime(this string stringa)
    {
        return ConvertiStringaInDateTime(stringa);
    }

    public static string ToStringa(this DateTime dateTime, bool orario = true)
    {
        return ConvertiDateTimeInStringa(dateTime, orario);
    }
    #endregion

    #region COLORI
    /// <summary>
    /// Both optional parameters are declared with attributes: istanziaNuovoMaterial defaults to
    /// true and nomeProprietaColore to null.
    /// </summary>
    public static void SetColore(this Renderer renderer, Color colore, [Optional][DefaultParameterValue(true)] bool istanziaNuovoMaterial, [Optional] string nomeProprietaColore)
    {
        // Reading renderer.material already hands back a per-renderer material instance, creating
        // one when first accessed.
        if (renderer.material == null)
            return;

        // Replaces the renderer's material with a fresh copy, so later changes do not reach the
        // material it was cloned from.
        if (istanziaNuovoMaterial)
            renderer.material = new Material(renderer.material);

        // Without a property name every material of the renderer gets the colour under each common
        // name; with a name only the first material is changed.
        if (nomeProprietaColore == null)
        {
            foreach (var item in renderer.materials)
            {
                foreach (var inn in nomiComuniColoriMaterials)
                {
                    item.SetColor(inn, colore);
                }
            }
        }
        else
        {
            renderer.material.SetColor(nomeProprietaColore, colore);
        }
        
    }

    /// <summary>
    /// Sets the sprite colour and passes the same colour to a LorrariaSpriteflash on the same
    /// GameObject, when one is present.
    /// </summary>
    public static void SetColore(this SpriteRenderer spriteRenderer, Color colore)
    {
        spriteRenderer.color = colore;

        if (spriteRenderer.gameObject.GetComponent<LorrariaSpriteflash>() != null)
        {
            LorrariaSpriteflash spriteflash = spriteRenderer.gameObject.GetComponent<LorrariaSpriteflash>();

            spriteflash.SetCurrentColor(colore);
        }
    }

    /// <summary>
    /// Same naming rule as the Renderer overload: no name writes every common name, otherwise only
    /// the given property.
    /// </summary>
    public static void SetColore(this Material materiale, Color colore, [Optional] string nomeProprietaColore)
    {
        if (nomeProprietaColore == null)
        {
            foreach (var item in nomiComuniColoriMaterials)
            {
                materiale.SetColor(item, colore);
            }
        }
        else
        {
            materiale.SetColor(nomeProprietaColore, colore);
        }

        
    }

    /// <summary>
    /// Without a name only _Color is read, even though SetColore also writes _BaseColor.
    /// </summary>
    public static Color GetColore(this Material materiale, [Optional] string nomeProprietaColore)
    {
        if (nomeProprietaColore == null)
            return materiale.GetColor("_Color");

        return materiale.GetColor(nomeProprietaColore);
    }

    /// <summary>
    /// Returns one colour per material, in the renderer's material order.
    /// </summary>
    public static Color[] GetColori(this Renderer renderer, [Optional] string nomeProprietaColore)
    {
        // Each access of renderer.materials yields a fresh array, and the loops below read it
        // again for every index.
        Color[] materials = new Color[renderer.materials.Length];

        if (nomeProprietaColore == null)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i] = renderer.materials[i].GetColor("_Color");
            }
        }
        else
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i] = renderer.materials[i].GetColor(nomeProprietaColore);
            }
        }

        return materials;
    }
    #endregion
    #region ALPHA
    /// <summary>
    /// Returns a modified copy, since Color is a struct: the caller must store the result. Alpha is
    /// clamped to 0..1; dividing by 1 leaves it unchanged.
    /// </summary>
    public static Color SetAlpha(this Color colore, float alfa)
    {
        float proporzioneAlfa = alfa.Clamp(0, 1) / 1;

        colore.a = proporzioneAlfa;

        return colore;
    }

    /// <summary>
    /// Same material handling as the Renderer SetColore, but only alpha changes and red, green and
    /// blue are read back and kept.
    /// </summary>
    public static void SetAlpha(this Renderer renderer, float alfa, [Optional][DefaultParameterValue(true)] bool istanziaNuovoMaterial, [Optional] string nomeProprietaColore)
    {
        if (renderer.material == null)
            return;

        if (istanziaNuovoMaterial)
            renderer.material = new Material(renderer.material);

        if (nomeProprietaColore == null)
        {
            foreach (var item in renderer.materials)
            {
                foreach (var inn in nomiComuniColoriMaterials)
                {
                    // Rewrites just this one property's alpha, leaving the other common property's
                    // colour untouched.
                    item.SetAlpha(alfa, inn);
                }
            }
        }
        else
        {
            renderer.material.SetAlpha(alfa, nomeProprietaColore);
        }
        
    }

    /// <summary>
    /// Goes through SetColore so an attached LorrariaSpriteflash also receives the new colour.
    /// </summary>
    public static void SetAlpha(this SpriteRenderer spriteRenderer, float alfa)
    {
        spriteRenderer.SetColore(spriteRenderer.color.SetAlpha(alfa));
    }

    public static void SetAlpha(this UnityEngine.UI.Graphic graphic, float alfa)
    {
        graphic.color = graphic.color.SetAlpha(alfa);
    }

    /// <summary>
    /// CanvasGroup alpha also affects every child graphic of the group; the value is clamped to
    /// 0..1.
    /// </summary>
    public static void SetAlpha(this CanvasGroup canvasGroup, float alfa)
    {
        canvasGroup.alpha = alfa.Clamp(0, 1);
    }

    public static void SetAlpha(this TextMesh textMesh, float alfa)
    {
        textMesh.color = textMesh.color.SetAlpha(alfa);
    }

    /// <summary>
    /// Reads the colour under the same property rule as GetColore (default _Color) and writes it
    /// back through SetColore.
    /// </summary>
    public static void SetAlpha(this Material materiale, float alfa, [Optional]string nomeProprietaColore)
    {
        Color old = materiale.GetColore(nomeProprietaColore);
        // Unlike Color.SetAlpha, alfa is not clamped here.
        Color newColor = new Color(old.r, old.g, old.b, alfa);
        materiale.SetColore(newColor, nomeProprietaColore);
    }

    public static float GetAlpha(this Material materiale, [Optional] string nomeProprietaColore)
    {
        return materiale.GetColore(nomeProprietaColore).a;
    }

    /// <summary>
    /// One alpha per material, taken from GetColori with the same property rule.
    /// </summary>
    public static float[] GetAlpha(this Renderer renderer, [Optional] string nomeProprietaColore)
    {
        Color[] material = renderer.GetColori(nomeProprietaColore);
        float[] alphas = new float[material.Length];

        for (int i = 0; i < alphas.Length; i++)
        {
            alphas[i] = material[i].a;
        }

        return alphas;
    }
    #endregion

    #region COLORF_EXT

    /// <summary>
    /// Compares each channel within tolleranza, inclusive; the default 0 needs exact equality, and
    /// alpha is ignored unless ancheAlfa is set.
    /// </summary>
    public static bool IsUguale(this Color colore, Color coloreDaComparare, float tolleranza = 0f, bool ancheAlfa = false)
    {
        if(
           Mathf.Abs(colore.r - coloreDaComparare.r) <= tolleranza &&
           Mathf.Abs(colore.g - coloreDaComparare.g) <= tolleranza &&
           Mathf.Abs(colore.b - coloreDaComparare.b) <= tolleranza)
        {
            if(ancheAlfa)
            {
                if (Mathf.Abs(colore.a - coloreDaComparare.a) <= tolleranza)
                    return true;

                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region COLORI_EXT
    /// <summary>
    /// Scales red, green and blue by the factor and keeps alpha; the result is not clamped, so
    /// factors above 1 can exceed 1.
    /// </summary>
    public static Color CambiaLuminosita(this Color colore, float luminosita)
    {
        return new Color(colore.r * luminosita, colore.g * luminosita, colore.b * luminosita, colore.a);
    }

    /// <summary>
    /// Maps each byte from 0..255 to 0..1 through Remap, e.g. 128 becomes about 0.502.
    /// </summary>
    public static Color ToColor(this Color32 color32)
    {
        return new Color(Remap(color32.r, 0, 255, 0, 1), Remap(color32.g, 0, 255, 0, 1), Remap(color32.b, 0, 255, 0, 1), Remap(color32.a, 0, 255, 0, 1));
    }

    /// <summary>
    /// The byte cast truncates: 0.5 becomes 127.5 and then 127. Components are expected in 0..1.
    /// </summary>
    public static Color32 ToColor32(this Color color)
    {
        return new Color32((byte)color.r.Remappa(0, 1, 0, 255), (byte)color.g.Remappa(0, 1, 0, 255), (byte)color.b.Remappa(0, 1, 0, 255), (byte)color.a.Remappa(0, 1, 0, 255));
    }
    #endregion
    #region EVENTI
    /// <summary>
    /// The container goes to the receivers as their message argument; after every call returns, its
    /// valorePrendibile is the result.
    /// </summary>
    public static object SendMessage(string nomeEvento, [Optional]object destinatario)
    {
        ConteinerEvento conteinerEvento = new ConteinerEvento(nomeEvento, destinatario);

        ChiamaMessaggio(conteinerEvento);

        // Unity's SendMessage runs receivers immediately, so the value is complete when read here;
        // with several receivers it holds whatever the last one left.
        return conteinerEvento.valorePrendibile;
    }

    /// <summary>
    /// Manda il messaggio al destinatario (GameObject o componente), o a tutti gli oggetti attivi se non c'è;
    /// chi lo riceve può scrivere la risposta in valorePrendibile.
    /// </summary>
    private static void ChiamaMessaggio(ConteinerEvento conteinerEvento)
    {
        // A GameObject target reaches all of its components, a Component target reaches all
        // components on that component's GameObject, and with neither every active GameObject is
        // messaged. DontRequireReceiver means no error when no method matches.
        if (conteinerEvento.destinatario is GameObject gameObjectDestinatario)
            gameObjectDestinatario.SendMessage(conteinerEvento.nomeEvento, conteinerEvento, SendMessageOptions.DontRequireReceiver);
        else if (conteinerEvento.destinatario is Component componenteDestinatario)
            componenteDestinatario.SendMessage(conteinerEvento.nomeEvento, conteinerEvento, SendMessageOptions.DontRequireReceiver);
        else
            foreach (GameObject oggetto in UnityEngine.Object.FindObjectsOfType<GameObject>())
                oggetto.SendMessage(conteinerEvento.nomeEvento, conteinerEvento, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The returned object is converted with ConvertiGeneric, so a null answer gives default(T).
    /// </summary>
    public static T SendMessage<T>(string nomeEvento, [Optional] object destinatario)
    {
        return ConvertiGeneric<T>(SendMessage(nomeEvento, destinatario));
    }

    /// <summary>
    /// Reads a property or field by name from oggetto, which can be null for static members.
    /// </summary>
    private static T PrendiValore<T>(Type tipo, string nomeCampo, object oggetto)
    {
        
        // Uses GetProperty binding when tipo.GetProperty finds a public property of that name,
        // otherwise GetField binding; both include instance, static, public and non-public
        // members. InvokeMember throws when nothing matches.
        return ConvertiGeneric<T>(tipo.InvokeMember(nomeCampo, tipo.GetProperty(nomeCampo) != null?System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty: System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField, null, oggetto, null));
    }

    /// <summary>
    /// Converts an untyped value to T: null gives default(T); int and decimal go through Convert;
    /// other value types are unboxed directly; reference types are cast or converted, with failures
    /// logged.
    /// </summary>
    private static T ConvertiGeneric<T> (object valore, [Optional]string nomeCampo)
    {
        if (valore == null)
            return default(T);

        if (typeof(T).IsValueType)
        {
            // Convert.ToInt32 accepts other numeric types and numeric strings; fractions round to
            // even, so 2.7 gives 3 and 2.5 gives 2.
            if(typeof(T) == typeof(Int32))
            {
                Int32 valoreDaTransformare = Convert.ToInt32(valore);
                return (T)(object)valoreDaTransformare;
            }

            if(typeof(T) == typeof(Decimal))
            {
                Decimal valoreDaTransformare = Convert.ToDecimal(valore);
                return (T)(object)valoreDaTransformare;
            }

            // Direct unboxing needs the exact boxed type: a boxed int requested as float throws
            // InvalidCastException here, as this path has no catch.
            return (T)valore;
        }

        
        T convertoValore = default(T);

        // The plain cast is tried first; Convert.ChangeType is attempted only if it fails.
        try
        {
            convertoValore = (T)valore;
        }
        catch
        {
            try
            {
                convertoValore = (T)Convert.ChangeType(valore, typeof(T));
            }
            catch (Exception e)
            {
                // After both attempts fail the exception is logged and default(T) is returned
                // instead of being rethrown; nomeCampo only labels an extra error line.
                Debug.LogException(e);

                if (nomeCampo != null)
                    Debug.LogError("ERRORE PRELEVAMENTO VALORE POSIZIONE IN MESSAGGIO DA OPERAZIONE: " + nomeCampo);

            }
        }
        return convertoValore;
    }
    #endregion
    #region CONDIZIONI
    /// <summary>
    /// Returns the value negated when devoInvertirla is set, unchanged otherwise.
    /// </summary>
    public static bool InvertiBooleana(bool variabile, bool devoInvertirla = true)
    {
        if (devoInvertirla)
            return !variabile;
        return variabile;
    }

    /// <summary>
    /// Evaluates a condition string against a GameObject passed as oggetto. Text without '&amp;' or
    /// '|' goes straight to ControllaCondizioneSingola; otherwise it is cut into pieces that are
    /// each checked and combined from left to right with no precedence.
    /// </summary>
    public static bool ControllaCondizione(string condizione, object oggetto)
    {
        char[] separatori = new char[2];

        separatori[0] = '&';
        separatori[1] = '|';

        if (!condizione.Contains('&') && !condizione.Contains('|'))
        {
            return ControllaCondizioneSingola(condizione, oggetto);
        }

        // condizioneDaEliminare starts as the text with every '&' and '|' removed, and is trimmed
        // from the front as the loop goes on; condizioneIniziale keeps the untouched text.
        var (condizioneDaEliminare, condizioneIniziale) = (condizione.Replace(separatori, ""), condizione);

        // When the stripped text contains spaces, only the word after the first space is kept for
        // the loop.
        string[] arrayValoriConEspressioneBooleana = condizioneDaEliminare.Split(' ');

        if (arrayValoriConEspressioneBooleana.Length > 1)
        {
            condizioneDaEliminare = arrayValoriConEspressioneBooleana[1];
        }

        // Half the stripped length sets how many passes run; e.g. 12 characters give 6.
        int numeroAttuale = condizioneDaEliminare.Length / 2;
        bool insiemeBooleano = true;

        for (int i = 0; i < numeroAttuale; i++)
        {
            int numeroSecondoStep = numeroAttuale - i;
            string condizioneSingola;

            if (i > 0)//Se è il secondo ciclo o oltre
            {
                // Later passes take a prefix of the remaining stripped text that is one character
                // shorter on each pass.
                condizioneSingola = condizioneDaEliminare.Substring(0, numeroSecondoStep);
            }
            else
            {
                // On the first pass n holds the first numeroAttuale characters of the original
                // text, searched for a separator.
                string n = condizione.Substring(0, numeroSecondoStep);

                condizioneSingola = condizione;

                // '&' is looked for before '|'; the first one found within n ends the first piece,
                // separator included, and if neither is found the piece is the whole text.
                foreach (var item in separatori)
                {
                    int indiceSeparatoreP = n.IndexOf(item);

                    if (indiceSeparatoreP.Equals(-1))
                    {
                        continue;
                    }
                    condizioneSingola = condizione.Substring(0, indiceSeparatoreP + 1);
                    break;
                }
            }

            char[] inicioOperatoreLogico = new char[2];

            inicioOperatoreLogico[0] = '&';
            inicioOperatoreLogico[1] = '|';

            // Strips leading separators; the piece kept for evaluation is this trimmed text.
            string condizioneSingolaQuasiFinale = condizioneSingola.TrimStart(inicioOperatoreLogico);

            OperatoreLogico operatoreLogico = OperatoreLogico.AND;
            char operatore = ' ';

            // A leading separator sets the operator when present, otherwise the piece's last
            // character: "A.x==1&" gives '&', so AND. Any character other than '&' or '|' leaves
            // AND.
            if (condizioneSingola.Length > condizioneSingolaQuasiFinale.Length)
            {
                operatore = condizioneSingola[0];
            }
            else
            {
                operatore = condizioneSingola[condizioneSingola.Length - 1];
            }

            if (operatore.Equals('&'))
            {
                operatoreLogico = OperatoreLogico.AND;
            }
            else if (operatore.Equals('|'))
            {
                operatoreLogico = OperatoreLogico.OR;
            }


            // When the piece is the whole original text, the result is just the truthiness of
            // oggetto.
            if (condizioneSingolaQuasiFinale == condizioneIniziale)
            {
                return ConvertiInBooleana(oggetto);
            }

            bool valoreCondizione = ControllaCondizioneSingola(condizioneSingolaQuasiFinale, oggetto);

            // The first pass seeds the running result and each later one folds in with its own
            // operator, so "p | q & r" is evaluated as (p | q) & r.
            if (!i.Equals(0))
                insiemeBooleano = ComparazioneLogica(insiemeBooleano, valoreCondizione, operatoreLogico);
            else
                insiemeBooleano = valoreCondizione;
            // Drops from the front of the stripped text one character fewer than the piece just
            // evaluated.
            condizioneDaEliminare = condizioneDaEliminare.Remove(0, condizioneSingolaQuasiFinale.Length - 1);
        }

        return insiemeBooleano;
    }

    /// <summary>
    /// Combines two booleans with the given AND or OR.
    /// </summary>
    private static bool ComparazioneLogica(bool valoreUno, bool valoreDue, OperatoreLogico operatoreLogico)
    {
        switch (operatoreLogico)
        {
            case OperatoreLogico.AND:
                return valoreUno && valoreDue;
            case OperatoreLogico.OR:
                return valoreUno || valoreDue;

        }
        return true;
    }

    // Operatori di confronto (i doppi prima dei singoli) e separatori dei token delle condizioni "Componente.campo==valore"
    private static readonly string[] separatoriMultipli = new string[] { "==", "!=", ">=", "<=", ">", "<" };
    /// <summary>
    /// Each comparison operator is replaced with this token so one Split gives [component, member,
    /// value]: "Comp.campo&gt;=10" becomes "Comp.campo.10".
    /// </summary>
    private const string JSON_COMPARERE_CON_TOKEN_SEPARATORE = ".";
    /// <summary>
    /// Inside the value part this separates two member names and an operator, as in "a:b:&gt;".
    /// </summary>
    private const string JSON_MAP_TOKEN_SEPARATORE = ":";

    /// <summary>
    /// Checks one "Componente.campo&lt;op&gt;valore" term on oggetto, which is cast to GameObject.
    /// Without a recognised operator, or when the text splits into a single token, the result falls
    /// back to ConvertiInBooleana(oggetto).
    /// </summary>
    private static bool ControllaCondizioneSingola(string condizione, object oggetto)
    {
        foreach (var item in separatoriMultipli)
        {
            // The first operator of separatoriMultipli found in the text is the one used, so ">="
            // wins over ">".
            if (!condizione.Contains(item))
                continue;

            string comparazioneNoToken = condizione.Replace(item, JSON_COMPARERE_CON_TOKEN_SEPARATORE);
            string[] s = comparazioneNoToken.Split(JSON_COMPARERE_CON_TOKEN_SEPARATORE);

            GameObject gameObject = (GameObject)oggetto;

            // On objects with a BasicItem component, "^" is shorthand for the StatoItem component
            // name.
            if (gameObject.GetComponent<BasicItem>() != null && s[0] == "^")
            {
                s[0] = "StatoItem";
            }

            if (s.Length > 1)
            {

                // GetComponent with a string looks the component up by its type name; the runtime
                // type found drives the reflection below.
                Type tipo = gameObject.GetComponent(s[0]).GetType();

                object valoreSx = PrendiValore<object>(tipo, s[1], gameObject.GetComponent(s[0]));//Potrebbe dare errore dove c'è l'eredità
                string operatore = item;
                object valoreDx;

                // For TipoMadornale both sides are turned into indices through
                // EnumUtil.GetEnumIndex<Madornale> before comparing.
                if (s[0] == "TipoMadornale")
                {
                    valoreSx = EnumUtil.GetEnumIndex<Madornale>(valoreSx.ToString());
                    s[2] = EnumUtil.GetEnumIndex<Madornale>(s[2]);
                }

                // A value with ':' compares two members of the same component instead:
                // "Comp.x==a:b:>" checks Comp.a > Comp.b, and the member x read above is replaced.
                if (s[2].Contains(JSON_MAP_TOKEN_SEPARATORE))
                {
                    string[] u = s[2].Split(JSON_MAP_TOKEN_SEPARATORE);

                    string nomeValoreSinistra = u[0];
                    string nomeValoreDestra = u[1];

                    string operatoreConfronto = u[2];

                    valoreSx = PrendiValore<object>(tipo, nomeValoreSinistra, gameObject.GetComponent(s[0]));
                    valoreDx = PrendiValore<object>(tipo, nomeValoreDestra, gameObject.GetComponent(s[0]));

                    return ComparaValoriOggetti(valoreSx, valoreDx, operatoreConfronto);
                }
                else
                {
                    // The right-hand text is converted by EnumUtil.GetValueFromString to the
                    // runtime type of the left value, so a null left value throws on GetType.
                    valoreDx = EnumUtil.GetValueFromString(valoreSx.GetType(), s[2]);
                }

                return ComparaValoriOggetti(valoreSx, valoreDx, operatore);
            }
        }

        return ConvertiInBooleana(oggetto);

        //Ritorna true se la condizione è verificata
        bool ComparaValoriOggetti(object valoreSx, object valoreDx, string operatore)
        {
            // Equality uses object.Equals, so the boxed types must match: a boxed int 5 and a
            // boxed long 5 are not equal. Ordering uses Comparer<object>.Default, which needs an
            // IComparable left value.
            switch (operatore)
            {
                case "==":
                    return Equals(valoreSx, valoreDx);
                case "!=":
                    return !Equals(valoreSx, valoreDx);
                case ">":
                    return Comparer<object>.Default.Compare(valoreSx, valoreDx) > 0;
                case "<":
                    return Comparer<object>.Default.Compare(valoreSx, valoreDx) < 0;
                case ">=":
                    return Comparer<object>.Default.Compare(valoreSx, valoreDx) >= 0;
                case "<=":
                    return Comparer<object>.Default.Compare(valoreSx, valoreDx) <= 0;
            }
            // An operator string without a case counts as not satisfied.
            return false;
        }
    }

    /// <summary>
    /// Convert.ToBoolean turns null into false, non-zero numbers into true and parses
    /// "true"/"false" strings; other strings throw FormatException.
    /// </summary>
    public static bool ConvertiInBooleana(object var)
    {
        // Un oggetto di Unity vale vero se esiste, come la sua conversione implicita
        return var is UnityEngine.Object oggettoUnity ? oggettoUnity : Convert.ToBoolean(var);
    }
    #endregion
    /// <summary>
    /// True when the name matches a layer defined in the project's tag and layer settings.
    /// </summary>
    public static bool LayerEsiste(string nomeLayer)
    {
        int indiceDaNomeLayer = LayerMask.NameToLayer(nomeLayer);

        return indiceDaNomeLayer != -1;//Valore di ritorno di LayerMask.NameToLayer se viene immesso un layer non esistente
    }

    #region CARICAMENTO/SCARICAMENTO SCENE
    #region SYNC
    /// <summary>
    /// Unloading is asynchronous and the returned operation is not kept, so the scene is still
    /// loaded when this method returns; the name logged is the active scene, not the one being
    /// unloaded.
    /// </summary>
    public static void UnloadScena (string nomeScena)
    {
        SceneManager.GetActiveScene().StampaNomeScenaOVoidBaseADebug();

        // Effetti video e asset bundle delle scene non ci sono in questa app: resta lo scaricamento della scena.
        SceneManager.UnloadSceneAsync(nomeScena);
    }

    /// <summary>
    /// LoadScene completes on the next frame; Single mode unloads all other scenes, Additive keeps
    /// them.
    /// </summary>
    public static void CaricaScena(string nomeScena, bool additiva = false)
    {
        SceneManager.GetActiveScene().StampaNomeScenaOVoidBaseADebug();

        SceneManager.LoadScene(nomeScena, additiva ? LoadSceneMode.Additive : LoadSceneMode.Single);
    }

    /// <summary>
    /// Logs the active scene name only while debugGame is on; an empty name is printed as VoidBase.
    /// </summary>
    private static void StampaNomeScenaOVoidBaseADebug(this Scene scena)
    {
        if (debugGame)
            Debug.Log("Scena attiva: " + (string.IsNullOrEmpty(scena.name) ? "VoidBase" : scena.name));
    }
    #endregion
    #region ASYNC
    /// <summary>
    /// Creates a CaricatoreSceneAsync and runs its CoroutineCaricaScenaAsync with every argument
    /// passed through; the same instance is returned to the caller.
    /// </summary>
    public static CaricatoreSceneAsync CaricaScenaAsync(string nomeScena, MonoBehaviour chiamante, bool attivaScenaAlCompletamento = false, bool additiva = false, Action callbackOnCaricata = null, Action<float> callbackOnUpdate = null)
    {
        SceneManager.GetActiveScene().StampaNomeScenaOVoidBaseADebug();

        CaricatoreSceneAsync caricatoreSceneAsync = new CaricatoreSceneAsync();

        // The coroutine runs on chiamante, so its lifetime, and the callbacks it passes on, depend
        // on that MonoBehaviour staying alive and active.
        chiamante.StartCoroutine(caricatoreSceneAsync.CoroutineCaricaScenaAsync(nomeScena, attivaScenaAlCompletamento, additiva, callbackOnCaricata, callbackOnUpdate));

        return caricatoreSceneAsync;
    }
    #endregion
    #endregion

    #region NUOVE CLASSI

    /// <summary>
    /// Operators for ComparazioneLogica; AND is the default when a piece has no recognised
    /// separator.
    /// </summary>
    public enum OperatoreLogico { AND, OR };

    /// <summary>
    /// Out-of-range policy for Incrementa and Decrementa: Loop jumps to the other bound, Clamp
    /// stops at the bound.
    /// </summary>
    public enum TipoIncremento
    {
        Loop,
        Clamp
    }

    /// <summary>
    /// Serializable so JsonUtility writes both fields; valore must be a type JsonUtility can
    /// serialize for the round trip through ConvertiInStringa and ConvertiInOggetto.
    /// </summary>
    [Serializable]
    public class PacchettoSalvataggio<T>
    {
        public string chiave;

        public T valore;
    }

    /// <summary>
    /// JsonUtility has no DateTime support, so dates travel as this long; the two implicit
    /// operators let DateTime and this struct be assigned to each other.
    /// </summary>
    private struct JsonDateTime
    {
        /// <summary>
        /// FILETIME value: 100-nanosecond intervals since 1601-01-01 UTC.
        /// </summary>
        public long value;

        public static implicit operator DateTime(JsonDateTime jdt)
        {
            // The rebuilt DateTime has Kind Utc whatever Kind the original had.
            return DateTime.FromFileTimeUtc(jdt.value);
        }

        public static implicit operator JsonDateTime(DateTime dt)
        {
            JsonDateTime jdt = new JsonDateTime();
            // ToFileTimeUtc converts a Local DateTime to UTC first and throws for dates before
            // 1601.
            jdt.value = dt.ToFileTimeUtc();
            return jdt;
        }
    }
    #endregion
}
