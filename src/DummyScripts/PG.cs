using UnityEngine;

/// <summary>
/// Un personaggio (PG): amico o nemico.
/// </summary>
public class PG : MonoBehaviour
{
    public bool nemico;

    public bool IsNemico()
    {
        return nemico;
    }
}
