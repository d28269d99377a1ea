/*
 * Plain data holder with Texte, Pseudo and a double Note, carrying no JSON attributes.
 */
namespace BrisaTec.Model
{
    public class Chronicle
    {
        public string Texte { get; set; }

        public string Pseudo { get; set; }
        public double Note { get; set; }
    }
}
