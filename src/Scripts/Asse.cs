/// <summary>
/// Asse (o coppia di assi) di un vettore.
/// </summary>
public enum Asse
{
    X,
    Y,
    Z,
    X_Z
}
