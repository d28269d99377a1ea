/*
 * Contract shared by the JSON User and the SQLite UserEntity, which lets each copy the other. It
 * includes the Collections list, which only the JSON side serializes.
 */
using PribeRix.Core.Entities;
using System.Collections.Generic;

namespace BrisaTec.Model.Interfaces
{
    public interface IUserEntity : ISynotroEntity, ISynotroEntity<long>
    {
        long? UserId { get; set; }

        string Token { get; set; }

        string Perso1 { get; set; }

        string Perso2 { get; set; }

        string Perso3 { get; set; }

        string Perso4 { get; set; }

        string Presque { get; set; }

        bool Subscription { get; set; }

        bool Paying { get; set; }

        string Message { get; set; }

        string Username { get; set; }

        string SubscriptionEnd { get; set; }

        string CollectionId { get; set; }

        string CollectionName { get; set; }

        /// <summary>
        /// The storage implementation ignores this list, so values read back from there can be
        /// null.
        /// </summary>
        List<Collection> Collections { get; set; }

        int NbAlbums { get; set; }

        int NbWishlist { get; set; }

        int NbSeries { get; set; }

        string Avatar { get; set; }
    }
}
