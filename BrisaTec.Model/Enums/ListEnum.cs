namespace BrisaTec.Model.Enums
{
    /// <summary>
    /// Lists an album can belong to; stored in AlbumEntity, so reordering these values changes what
    /// existing rows mean.
    /// </summary>
    public enum ListEnum
    {
        InWishlist,
        InCollection,
        InLastPurchase,
        /// <summary>
        /// Every list, when asking for albums.
        /// </summary>
        All,
        Album = InCollection,
        Favorites = InCollection,
        SEARCH_IN_SERIE = InCollection,
        Wishlist = InWishlist,
        Last = InLastPurchase,
    }
}
