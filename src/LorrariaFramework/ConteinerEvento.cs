/// <summary>
/// Messaggio mandato da LorrariaFramework.SendMessage: chi lo riceve può lasciare la risposta in valorePrendibile.
/// </summary>
public class ConteinerEvento
{
    public string nomeEvento;
    public object destinatario;
    public object valorePrendibile;

    public ConteinerEvento(string nomeEvento, object destinatario)
    {
        this.nomeEvento = nomeEvento;
        this.destinatario = destinatario;
    }
}
