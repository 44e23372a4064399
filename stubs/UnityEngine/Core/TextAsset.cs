// Stand-in for Unity's UnityEngine.TextAsset (Unity engine): a text file of the project, kept as its text.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString() => text;
    }
}
