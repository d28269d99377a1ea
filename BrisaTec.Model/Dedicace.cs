/*
 * Holds IdGallerie as a long and IdTypeGallerie as an int, without JSON attributes.
 */
namespace BrisaTec.Model
{
    public class Dedicace
    {
        public long IdGallerie { get; set; }

        public int IdTypeGallerie { get; set; }        
    }
}
