/*
 * Declares an empty class with no members, usable only as a type.
 */
namespace BrisaTec.Model
{
    public class Preview
    {
    }
}
