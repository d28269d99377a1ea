/*
 * Context values in which several names share one of three underlying values.
 */
namespace BrisaTec.Model.Enums
{
    public enum ContextEnum
    {
        Scan,
        Wishlist,
        Collection,
        /// <summary>
        /// Alias members, so View == Scan and Serie == MyCollection == Complet == Collection; a
        /// switch cannot tell aliases apart.
        /// </summary>
        View = Scan,
        MyCollection = Collection,
        Serie = Collection,
        Complet = Collection,
    }
}
